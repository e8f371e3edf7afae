/*
 * Stores the most recently awakened instance in a static field so other code can reach it.
 */
using UnityEngine;

public class Advertisements : MonoBehaviour
{
    internal static Advertisements s_Instance;
    void Awake()
    {
        s_Instance = this;
    }
}
