/*
 * Gives each subclass one shared instance, found by a scene search when unset and replaced by
 * whichever object was enabled last.
 */
using UnityEngine;
using System;

[Serializable]
public class Singleton<T> : MonoBehaviour where T : Singleton<T> {
    internal static T s_Instance;

    public static T instance
    {
        get
        {
            if(!s_Instance)
            {
                s_Instance = FindObjectOfType<T>();
            }
            return s_Instance;
        }
    }

    protected virtual void OnEnable()
    {
        s_Instance = this as T;
    }
}
