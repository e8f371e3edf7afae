/*
 * Runs the monster selection screen. Awake loads one Preview prefab for each catalog item, in
 * catalog order, so `selected` indexes both lists. Moving left or right removes the shown model
 * and views the next one with wrap-around. The buy and play buttons follow the Preview's lock
 * state, and UseCurrent saves the choice and applies it to the live monster.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PreviewManager : MonoBehaviour
{
	public static PreviewManager instance;
	public int selected;
	private Preview[] previews;
	public Text text;
	public Text coins;
	public Text monsters;
	public Button play;
	public Button buy;
	public Text buyText;
	public int currentCoins;
	private CatalogItem lastItem;

	void Awake()
	{
		instance = this;
		List<CatalogItem> items = CatalogManager.instance.catalog.items;
		this.previews = new Preview[items.Count];
		for(int i = 0; i < items.Count; i++) {
			GameObject go = Resources.Load<GameObject>("Monsters/Previews/"+items[i].id);
			if(go) {
				previews[i] = go.GetComponent<Preview>();
			} else {
				Debug.LogError("Something went really wrong for "+items[i].id);
			}
		}
	}

	public void Buy()
	{
		
		// Spends the coins of the last item shown, stores the new balance, unlocks and saves the
		// item, then refreshes the buttons and the counters.
		this.currentCoins -= this.lastItem.price;
		PlayerPrefs.SetInt ("Coins", this.currentCoins);
		CatalogManager.instance.Unlock(this.lastItem.id);
		//We track the purchase of the monster
		Interface.s_Instance.TraceUnlockCharacters (this.lastItem.id);
		CatalogManager.instance.SaveUnlocked ();
		SetUnlocked (this.lastItem);
		UpdateScreen ();
		if(SocialManager.s_Instance) {
			SocialManager.s_Instance.ReportProgress("buyNewCharacter", true);
		}
	}

	public void SetUnlocked(CatalogItem item)
	{
		this.lastItem = item;
		this.buy.gameObject.SetActive (false);
		this.play.gameObject.SetActive (true);
	}

	public void SetLocked(CatalogItem item)
	{
		this.lastItem = item;
		this.play.gameObject.SetActive (false);
		// The buy button stays visible but cannot be pressed when the coins do not cover the
		// price.
		this.buy.interactable = this.currentCoins >= item.price;
		this.buyText.text = item.price.ToString ();
		this.buy.gameObject.SetActive (true);
	}

	public void UpdateScreen(){
		this.currentCoins = PlayerPrefs.GetInt ("Coins", 0);
		this.coins.text = this.currentCoins.ToString ();

		this.monsters.text = CatalogManager.instance.unlocked.Count + "/" + CatalogManager.instance.catalog.items.Count;
	}

	void OnEnable ()
	{
		UpdateScreen ();
		UpdateView();
	}

	public void MoveLeft()
	{
		DeleteView();
		// Zero wraps to the last index. Example: with 4 previews, 0 becomes 3.
		if(selected == 0) {
			selected = previews.Length-1;
		} else {
			selected = (selected-=1)%previews.Length;
		}
		UpdateView();
	}

	public void MoveRight()
	{
		DeleteView();
		// Wraps past the end. Example: with 3 previews, 2 becomes 0.
		selected = (selected+=1)%previews.Length;
		UpdateView();
	}

	void DeleteView () {
		previews[selected].DeleteView();
	}

	void UpdateView()
	{
		previews[selected].View(transform);
		text.text = previews[selected].monsterName.ToUpperInvariant();
	}

	public void UseCurrent()
	{
		// Saves the name that OnEnable reads under "Monster" to pick the mesh, then swaps the live
		// mesh right away and asks the camera effect to check it.
		PlayerPrefs.SetString("Monster", previews[selected].name);
		PlayerPrefs.Save();
		Monster.instance.UseMonsterMesh(previews[selected].name);
		 
		GameCamera.instance.m_Camera.gameObject.GetComponent<ActiveFX>().CheckIfWeNeedToActivateSpecialShader ();

	}
}
