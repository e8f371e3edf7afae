/*
 * A pooled death effect that caches its Transform in Awake.
 */
using UnityEngine;

public class DeadEffect : MonoBehaviour
{
	internal Transform m_Transform;

	void Awake()
	{
		m_Transform = GetComponent<Transform>();
	}
}

[System.Serializable]
public class DeadEffectPool: Pool<DeadEffect>{}
