/*
 * Loads the item catalog from Resources, indexes it by id, and restores the unlocked ids saved in
 * PlayerPrefs as a comma-separated string. SaveUnlocked writes that set back, and Unlockable
 * counts the locked items the saved coin total can pay for.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatalogManager : MonoBehaviour
{
	public static CatalogManager instance;
    public Catalog catalog;
    public List<string> unlocked = new List<string>();

    public Dictionary<string, CatalogItem> hash = new Dictionary<string, CatalogItem>();

    void Awake()
    {
		instance = this;

        catalog = Resources.Load<Catalog>("Monsters/Catalog");
        if (!catalog)
        {
            Debug.LogError("No catalog found");
        }

        for (int i = 0; i < catalog.items.Count; i++)
        {
            // Dictionary.Add throws on a repeated id, so catalog ids must be unique.
            hash.Add(catalog.items[i].id, catalog.items[i]);
        }

        // This local hides the field, while Unlock below writes the field; a saved "a,b" restores
        // ids a and b.
        string unlocked = PlayerPrefs.GetString("Unlocked", null);
        if (!string.IsNullOrEmpty(unlocked))
        {
            string[] parts = unlocked.Split(',');
            foreach (string id in parts)
            {
                Unlock(id);
            }
        }
    }

    public void Unlock(string id)
    {
        if (!unlocked.Contains(id))
        {
            unlocked.Add(id);
        }
    }

    public void SaveUnlocked()
    {
        PlayerPrefs.SetString("Unlocked", string.Join(",", unlocked.ToArray()));
    }

    public int Unlockable()
    {
        int coins = PlayerPrefs.GetInt("Coins", 0);
        int count = 0;

        foreach (CatalogItem item in catalog.items)
        {
            // Example: with 100 coins, locked items priced 50 and 150 give a count of 1.
            if ( !unlocked.Contains(item.id) && coins >= item.price )
            {
                count++;
            }
        }

        return count;
    }
}
