/*
 * Keeps a stack of inactive instances of one prefab, filled with `preload` copies in Awake. New
 * pops one, or makes a new one when the stack is empty, and activates it; Store deactivates an
 * instance and pushes it back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Pool<T>: Singleton<Pool<T>> where T: Component
{
	public int preload;

	[SerializeField]
	private T m_Object;

	private Transform m_Transform;
	private Objects m_Pool = new Objects();

	[System.Serializable]
	class Objects: Stack<T>{}

	void Awake()
	{
		m_Transform = GetComponent<Transform>();
		for(int i = 0; i < preload; i++) {
			T a = Instantiate(m_Object) as T;
			a.gameObject.SetActive(false);
			a.transform.parent = m_Transform;
			m_Pool.Push(a);
		}
	}

	public T New()
	{
		T ret = default(T);
		if(m_Pool.Count>0) {
			ret = m_Pool.Pop();
		} else {
			ret = Instantiate(m_Object) as T;
		}
		
		if(ret) {
			ret.transform.parent = m_Transform;
			ret.gameObject.SetActive(true);
		}
		return ret;
	}

	public void Store(T obj)
	{
		if(obj) {
			obj.gameObject.SetActive(false);
			m_Pool.Push(obj);
		}
	}
}
