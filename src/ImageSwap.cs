/*
 * Cycles an Image through serialized sprites, showing the first at Start and advancing once more
 * than time seconds have passed since the last swap.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageSwap : MonoBehaviour
{
    [SerializeField]
    Sprite[] m_Sprites;
    Image m_Image;
    public float time;
    float m_LastTime;
    /// <summary>
    /// Starts at -1 so the first Next shows index 0.
    /// </summary>
    int m_Index = -1;

    void Awake()
    {
        m_Image = GetComponent<Image>();
    }

    void Start()
    {
        m_LastTime = Time.time;

        Next();
    }

    void Update()
    {
        if (Time.time - m_LastTime > time)
        {
            Next();
            m_LastTime = Time.time;
        }
    }

    void Next()
    {
        m_Index = (m_Index + 1) % m_Sprites.Length;
		if (m_Index < m_Sprites.Length)
        m_Image.sprite = m_Sprites[m_Index];

    }
}
