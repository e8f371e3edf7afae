using UnityEngine;

public class People: MonoBehaviour
{
	public int heal;
	
	[SerializeField]
	internal Transform m_ParticlesPivot;

	internal DeadEffect m_EffectInstance;
	internal Transform m_Transform;
	internal Renderer m_Renderer;
	public AudioSource source;

	protected virtual void Awake()
	{
		m_Transform = GetComponent<Transform>();
		m_Renderer = GetComponent<Renderer>();
	}

	protected virtual void Start()
	{
		
	}

	protected virtual void Update()
	{
		
	}

	/// <summary>
	/// Heals and credits the monster, deactivates the object, then spawns a pooled death effect,
	/// which stays in view until the next OnDisable returns it to its pool.
	/// </summary>
	protected virtual void Break()
	{

		if(this.source){
			this.source.Play ();
		}

		Monster.instance.Heal(heal, m_Transform.position);
		gameObject.SetActive(false);
		m_EffectInstance = Pool<DeadEffect>.instance.New();
		m_EffectInstance.m_Transform.position = m_ParticlesPivot.position;
		m_EffectInstance.m_Transform.rotation = m_ParticlesPivot.rotation;
		m_EffectInstance.m_Transform.localScale = m_ParticlesPivot.localScale;

		Monster.instance.IncrementPunch(this);
	}

	protected virtual void OnEnable()
	{

	}

	protected virtual void OnDisable()
	{
		// The pool check guards against teardown order, where the pool may already be destroyed
		// when this object is disabled.
		if(m_EffectInstance && Pool<DeadEffect>.s_Instance) {
			Pool<DeadEffect>.s_Instance.Store(m_EffectInstance);
		}
		m_EffectInstance = null;
	}
}


[System.Serializable]
public class PeoplePool: Pool<People>{}
