/*
 * A coin pickup that flies to the HUD coin icon, then adds one coin to the count and goes back to
 * its pool.
 */
using UnityEngine;

[RequireComponent(typeof(HudObject))]
public class Coin: MonoBehaviour
{
	internal HudObject m_HudObject;

	void Awake()
	{
		m_HudObject = GetComponent<HudObject>();
	}

	void OnEnable()
	{
		m_HudObject.m_Target = Interface.s_Instance.m_HudCoinsIcon.transform;
	}

	void OnHudObjectDone()
	{
		Interface.s_Instance.IncrementCoin();
		Pool<Coin>.instance.Store(this);
	}
}

[System.Serializable]
public class CoinPool: Pool<Coin>{}
