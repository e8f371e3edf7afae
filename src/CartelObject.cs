/*
 * A pooled sign prop that shows one random mesh variant each time it is enabled and reacts when an
 * object tagged Player hits it. While Monster is uberpowered it becomes a trigger and physics
 * knocks it loose; otherwise it shows its shock effect and kills the monster. OnDisable puts the
 * rigidbody, collider and effect back in their default state for reuse.
 */
#pragma warning disable 0414

using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CartelObject : MonoBehaviour 
{
    // Component variables
    internal Transform m_Transform;
    [SerializeField] Rigidbody m_Rigidbody;
    BoxCollider m_Collider;

	public MeshRenderer[] m_Renderers;

    [SerializeField] internal GameObject m_ShockFX;

    void Awake ()
    {
        m_Transform = GetComponent<Transform>();

        // A body assigned in the inspector takes precedence over one on this object.
        if (!m_Rigidbody)
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        m_Collider = GetComponent<BoxCollider>();
    }

    protected virtual void OnEnable()
    {
		// Example: with three renderers, i = 1 leaves only the second variant active.
		int i = Random.Range(0, m_Renderers.Length);
		for (int j = 0; j < m_Renderers.Length; j++)
		{
			m_Renderers[j].gameObject.SetActive( j == i );
		}
    }

    protected virtual void OnDisable()
    {
        if (m_Rigidbody)
        {
            // The body is kinematic by default. Only signs knocked loose during the uberpowered
            // state are non-kinematic: their motion is cleared and they are made kinematic again.
            if (!m_Rigidbody.isKinematic)
            {
                m_Rigidbody.velocity = Vector3.zero;
                m_Rigidbody.angularVelocity = Vector3.zero;
                m_Rigidbody.isKinematic = true;
            }

            m_Rigidbody.useGravity = false;
        }

        // Made solid again, since OnCollided may have turned it into a trigger.
        m_Collider.isTrigger = false;

        if (m_ShockFX)
        {
            m_ShockFX.gameObject.SetActive(false);
        }

    }

    protected virtual void OnCollided()
    {
        if (Monster.instance)
        {
            if (Monster.instance.m_Dead)
            {
                // The object is probably on top of the player
                m_Collider.isTrigger = true;
            }

			if (Monster.instance.m_Uberpowered)
			{
				m_Collider.isTrigger = true;

				if (m_Rigidbody)
				{
					m_Rigidbody.isKinematic = false;
					m_Rigidbody.useGravity = true;
					// The upward push scales with the monster's current speed, plus a random jolt
					// and a push against the sign's forward axis.
					m_Rigidbody.AddForce( 100 * Vector3.up * Monster.instance.m_CurrentSpeed + 20 * Random.insideUnitSphere + 40 * -m_Transform.forward );
					m_Rigidbody.AddTorque( Monster.instance.m_CurrentSpeed * Random.insideUnitSphere );
				}

			} else
            {
                if (m_ShockFX)
                {
                    m_ShockFX.gameObject.SetActive(true);
                }

                Monster.instance.Shock();
                Monster.instance.Kill();
            }
        }
    }

	protected virtual void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            OnCollided();
        }
    }
}
