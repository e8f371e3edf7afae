/*
 * A breakable brick that swaps between normal and broken skins taken from Building.instance.
 * Through Monster.instance it pays its coins once when broken, then passes the break on by message
 * to its subscribed objects. Awake caches the renderer before OnEnable resets the normal skin.
 * OnDisable clears broken so a re-enabled brick can break again.
 */
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class Bricks : MonoBehaviour
{   
    internal Transform m_Transform;
    Renderer m_Renderer;

    [SerializeField] internal int m_Normal;
    [SerializeField] internal int m_Broken;

    [SerializeField] List<GameObject> m_SpreadList;

    [SerializeField] internal Transform m_CoinSpawn;

    public int coins;

    public bool broken;

    void Awake ()
    {
        m_Transform = GetComponent<Transform>();
        m_Renderer = GetComponent<Renderer>();
    }

    public void Break ()
    {
        // The flag blocks repeat payouts and also ends loops when two bricks are subscribed to
        // each other: the second Break reaching an already broken brick does nothing.
        if (!broken)
        {
            broken = true;

            Monster.instance.GiveCoins(m_CoinSpawn.position, coins);
            m_Renderer.sharedMaterial = Building.instance.m_Skins[m_Broken].instanceMaterial;

            for (int i = 0; i < m_SpreadList.Count; i++)
                m_SpreadList[i].SendMessage("Break", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnEnable ()
    {
        m_Renderer.sharedMaterial = Building.instance.m_Skins[m_Normal].instanceMaterial;
    }

    void OnDisable ()
    {
        broken = false;
    }

    public void Subscribe (GameObject go)
    {
        m_SpreadList.Add(go);
    }

    public void Unsubscribe (GameObject go)
    {
        m_SpreadList.Remove(go);
    }
}
