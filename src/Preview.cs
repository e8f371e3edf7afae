/*
 * Shows one monster in the selection screen. View loads the mesh prefab by the GameObject's name
 * on first use, sets the shop buttons from the catalog, replaces any earlier instance, and moves
 * the instance to the UI layer so the UI camera renders it.
 */
using UnityEngine;

public class Preview:MonoBehaviour {
	public string monsterName;

	private MonsterMesh monsterMesh;
	private MonsterMesh instance;

	private bool unlocked;

	private void Load () {
		GameObject go = Resources.Load<GameObject>("Monsters/Meshes/"+this.name);
		if(go) {
			this.monsterMesh = go.GetComponent<MonsterMesh>();
		} else {
			Debug.LogError("Something went wrong for " + this.name);
		}
	}

	private void LoadData()
	{
		// Both lookups use the GameObject name, not monsterName.
		CatalogItem item = CatalogManager.instance.hash[this.name];
		this.unlocked = CatalogManager.instance.unlocked.Contains(this.name);
		if (this.unlocked) {
			PreviewManager.instance.SetUnlocked(item);
		} else {
			PreviewManager.instance.SetLocked(item);
		}
	}

	public void View (Transform parent) {
		if(!this.monsterMesh) {
			this.Load ();
		}
		LoadData ();
		DeleteView();
		this.instance = Instantiate(monsterMesh) as MonsterMesh;
		var t = instance.transform;
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = this.monsterMesh.transform.localScale;
		instance.animator.SetBool("Preview", true);


		SetLayerOnAllRecursive (t, LayerMask.NameToLayer ("UI"));
	}

	/// <summary>
	/// Sets the layer on the root and, recursively, on all its children.
	/// </summary>
	static void SetLayerOnAllRecursive(Transform root, int layer) {
		root.gameObject.layer = layer;
		foreach (Transform child in root) {
			SetLayerOnAllRecursive(child, layer);
		}
	}

	public void DeleteView () {
		if(this.instance) {
			Destroy (this.instance.gameObject);
		}
	}
}
