/*
 * A serializable, inspector-set description of an optional object. TryActivate can switch it on at
 * random, SetHighscoreMarker can show it with a highscore material, and Disable resets both paths.
 */
using UnityEngine;

[System.Serializable]
public class Prop
{
    [SerializeField]
    private GameObject m_GameObject;

    [Range(0f, 1f)]
    [SerializeField]
    private float m_Rate;

    [SerializeField]
    private Material m_NormalMaterial;
    [SerializeField]
    private Material m_HighscoreMaterial;

    public GameObject gameObject
    {
        get
        {
            return m_GameObject;
        }
    }

    public bool TryActivate()
    {
        if(Random.value <= m_Rate)
        {
            if(m_GameObject)
            {
                m_GameObject.SetActive(true);
            }
            // Success follows the roll alone, so this returns true even when no GameObject is
            // assigned.
            return true;
        }

        return false;
    }

    public void Disable()
    {
        if(m_GameObject)
        {
            var renderer = m_GameObject.GetComponent<Renderer>();

            if (renderer)
            {
                // Putting the normal material back before hiding undoes SetHighscoreMarker's swap,
                // so a later TryActivate shows the normal look.
                renderer.material = m_NormalMaterial;
            }

            m_GameObject.SetActive(false);
        }
    }

    public void SetHighscoreMarker()
    {
        if (m_GameObject)
        {
            m_GameObject.SetActive(true);

            var renderer = m_GameObject.GetComponent<Renderer>();

            if (renderer)
            {
                renderer.material = m_HighscoreMaterial;
            }
        }
    }
}
