/*
 * A pooled projectile that deactivates itself after lifetime seconds or on any collision, and
 * damages Monster when the hit object is tagged Player. Disabling clears its velocities and stores
 * it back in Pool<Bullet>.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Bullet : MonoBehaviour 
{
    internal Transform m_Transform;

	public int damage;
	public float lifetime;

	float m_TimeToRecycle;

	internal Rigidbody m_Rigidbody;

    void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Transform = GetComponent<Transform>();
    }

    /// <summary>
    /// The timer restarts on every activation, so a reused bullet gets its full lifetime again.
    /// </summary>
    void OnEnable()
    {
        // Setup Time to recycle
        m_TimeToRecycle = Time.time + lifetime;
    }

    void Update()
    {
        if (Time.time > m_TimeToRecycle)
        {
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;

        // Store it one last time to the pool
        if (Pool<Bullet>.s_Instance)
        {
			Pool < Bullet >.s_Instance.Store(this);
        }
    }

	void OnCollided ()
	{
		Monster.instance.Damage(damage);
		gameObject.SetActive(false);
	}

    void OnCollisionEnter(Collision collision)
    {
        gameObject.SetActive(false);

        if (collision.gameObject.tag == "Player")
        {
            Monster.instance.Damage(damage);
        }
    }
}
