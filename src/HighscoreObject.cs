/*
 * A pooled high-score marker that caches its Transform in Awake.
 */
using UnityEngine;

public class HighscoreObject : MonoBehaviour
{
	internal Transform m_Transform;

	void Awake()
	{
		m_Transform = GetComponent<Transform>();
	}
}

[System.Serializable]
public class HighscoreObjectPool: Pool<HighscoreObject>{}
