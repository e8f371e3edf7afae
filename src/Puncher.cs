/*
 * Tests the area of each listed sphere collider for objects on the punch mask and sends each of
 * them a Break message. If at least one object was found, it plays the punch sound and shakes the
 * camera, once per call.
 */
using UnityEngine;

public class Puncher : MonoBehaviour {
    [SerializeField]
    internal SphereCollider[] m_Colliders;

    [SerializeField]
    private LayerMask m_PunchMask;

    [SerializeField]
    private AudioSource m_PunchSource;

    public void Punch()
    {
        bool punched = false;

        for(int i = 0; i < m_Colliders.Length; i++)
        {
            Collider[] colliders = Physics.OverlapSphere(m_Colliders[i].center + m_Colliders[i].transform.position, m_Colliders[i].radius, m_PunchMask.value);

            for(int j = 0; j < colliders.Length; j++)
            {
                punched = true;
                // DontRequireReceiver lets objects that have no Break method pass silently.
                colliders[j].gameObject.SendMessage("Break", SendMessageOptions.DontRequireReceiver);
            }
        }

        if(punched)
        {
            m_PunchSource.Play();
            GameCamera.instance.Shake();
        }
    }
}
