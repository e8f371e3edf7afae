using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class BuildingSkinnable : MonoBehaviour 
{
	// Refrence to the skinnable materials (owned and instantiated) by the building singleton
	public int[] skinIndex;


	#region Materials Serialization
	Renderer m_Renderer;

	void Awake ()
	{
		m_Renderer = GetComponent<Renderer>();
	}

	/// <summary>
	/// Replaces the first skinIndex.Length material slots with the building's shared skin
	/// instances. The renderer needs at least that many slots, and Building must already have
	/// finished Awake.
	/// </summary>
	void OnEnable ()
	{
		Material[] mats = m_Renderer.sharedMaterials;

		for (int i = 0; i < skinIndex.Length; i++)
		{
			mats[i] = Building.instance.m_Skins[skinIndex[i]].instanceMaterial;
		}

		m_Renderer.sharedMaterials = mats;
	}
	#endregion
}
