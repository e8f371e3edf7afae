/*
 * Turns the object about the world up axis through its own position, by speed degrees per second
 * in fixed steps.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public float speed;

    Transform m_Transform;

	void Awake () {
        m_Transform = GetComponent<Transform>();
	}
	
	void FixedUpdate () {
        m_Transform.RotateAround(m_Transform.position, Vector3.up, speed * Time.fixedDeltaTime);
	}
}
