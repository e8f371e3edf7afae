using UnityEngine;

/// <summary>
/// Flies from where it was placed to m_Target, arriving at m_DeadTime, then sends
/// OnHudObjectDone to its GameObject.
/// </summary>
public class HudObject: MonoBehaviour
{
	[SerializeField]
	private float m_LifeTime = 0.5f;
	internal Transform m_Transform;
	internal Transform m_Target;
	internal float m_DeadTime;

	private bool m_Started;
	private float m_StartTime;
	private Vector3 m_StartPosition;

	void Awake()
	{
		m_Transform = GetComponent<Transform>();
	}

	void OnEnable()
	{
		m_DeadTime = Time.time + m_LifeTime;
		m_Started = false;
	}

	void Update()
	{
		// The start is read here, since the spawner places the object after enabling it.
		if(!m_Started) {
			m_Started = true;
			m_StartTime = Time.time;
			m_StartPosition = m_Transform.position;
		}
		float t = Mathf.InverseLerp(m_StartTime, m_DeadTime, Time.time);
		m_Transform.position = Vector3.Lerp(m_StartPosition, m_Target.position, t);
		if(Time.time >= m_DeadTime) {
			gameObject.SendMessage("OnHudObjectDone");
		}
	}
}
