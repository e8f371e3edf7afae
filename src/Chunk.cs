/*
 * Building block of the tower: it holds its size and props, turns its props on and off along with
 * its own enabling, and tests its renderer bounds against the main camera's frustum.
 */
using UnityEngine;

public class Chunk : MonoBehaviour
{
	internal int m_PoolID = -1;
	internal ChunkType m_Type;
	[SerializeField]
	internal Prop[] m_Props = new Prop[0];
	public Vector3 size;

	private Transform m_Transform;
	private Renderer m_Renderer;

	// Fetched lazily: Building uses it on clones that are still inactive.
	public Transform cachedTransform
	{
		get {
			if(!m_Transform) {
				m_Transform = GetComponent<Transform>();
			}
			return m_Transform;
		}
	}

	public bool isVisible
	{
		get {
			// Planes are recomputed on each call, and the renderer must have been found in Awake.
			return GeometryUtility.TestPlanesAABB(
				GeometryUtility.CalculateFrustumPlanes(Camera.main), m_Renderer.bounds);
		}
	}

	void Awake()
	{
		m_Renderer = GetComponent<Renderer>();
	}

	void OnEnable()
	{
		for(int i = 0; i < m_Props.Length; i++) {
			m_Props[i].TryActivate();
		}
	}

	void OnDisable()
	{
		for(int i = 0; i < m_Props.Length; i++) {
			m_Props[i].Disable();
		}
	}
}
