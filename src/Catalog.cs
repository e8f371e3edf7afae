/*
 * A ScriptableObject asset listing items, each an id with a price.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CatalogItem
{
    public string id;
    public int price;
}

public class Catalog : ScriptableObject
{
    public List<CatalogItem> items;
}
