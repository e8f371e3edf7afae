/*
 * A heart pickup that flies to the HUD health icon, then goes back to its pool.
 */
using UnityEngine;

[RequireComponent(typeof(HudObject))]
public class Heart: MonoBehaviour
{
	internal HudObject m_HudObject;

	void Awake()
	{
		m_HudObject = GetComponent<HudObject>();
	}

	void OnEnable()
	{
		m_HudObject.m_Target = Interface.s_Instance.m_HudHealthIcon.transform;
	}

	void OnHudObjectDone()
	{
		Pool<Heart>.instance.Store(this);
	}
}

[System.Serializable]
public class HeartPool: Pool<Heart>{}
