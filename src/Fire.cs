using UnityEngine;

public class Fire: MonoBehaviour
{
	internal Transform m_Transform;
	public int damage;

	void Awake()
	{
		m_Transform = GetComponent<Transform>();
	}

	// Sent by the bricks of its window when they break.
	void Break()
	{
		Monster.instance.Damage(damage);
	}
}

[System.Serializable]
public class FirePool: Pool<Fire>{}
