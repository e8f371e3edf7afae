using UnityEngine;

public class Crown : MonoBehaviour
{
	// Not cached in Awake: Monster reparents the crown before it is ever active.
	internal Transform m_Transform
	{
		get {
			return transform;
		}
	}
}
