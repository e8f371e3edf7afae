/*
 * Camera rig that follows the monster vertically, switches its child camera between two pivot
 * poses, and shakes it. Start records the rig's height offset from the monster, so
 * Monster.instance must exist by then, and LateUpdate keeps that offset while m_Follow is set.
 */
using UnityEngine;

public class GameCamera: Singleton<GameCamera>
{
	[SerializeField]
	internal Camera m_Camera;
	[SerializeField]
	internal bool m_Follow = true;
	[SerializeField]
	private Transform m_MainPivot;
	[SerializeField]
	private Transform m_SecondaryPivot;

	private Transform m_Transform;
	private float m_Offset;
	private GoTween m_LastTween;

	void Awake()
	{
		m_Transform = GetComponent<Transform>();
	}

	void Start()
	{
		m_Offset = m_Transform.position.y - Monster.instance.cachedTransform.position.y;
	}

	// Keeps the start height offset to the monster while following.
	void LateUpdate()
	{
		if(m_Follow) {
			Vector3 pos = m_Transform.position;
			pos.y = Monster.instance.cachedTransform.position.y + m_Offset;
			m_Transform.position = pos;
		}
	}

	public void UseMainPivot()
	{
		UsePivot(m_MainPivot);
	}

	public void UseSecondaryPivot()
	{
		UsePivot(m_SecondaryPivot);
	}

	void UsePivot(Transform pivot)
	{
		Transform t = m_Camera.transform;
		// Copies only the local pose; the pivots share the rig as parent with the camera, so their
		// local values line up.
		t.localPosition = pivot.localPosition;
		t.localRotation = pivot.localRotation;
	}

	public void Shake()
	{
		// Ends any running shake first, so a new 0.2-second shake never overlaps an old one.
		EndShake();
		m_LastTween = Go.to(m_Camera.transform, 0.2f, new GoTweenConfig().shake(new Vector3(0.2f, 0.2f, 0.2f), GoShakeType.Position, 1, true));
	}

	void EndShake()
	{
		if(m_LastTween != null) {
			m_LastTween.complete();
			m_LastTween.destroy();
		}
		m_LastTween = null;
	}

	void OnDestroy()
	{
		EndShake();
	}
}
