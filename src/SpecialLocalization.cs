/*
 * Shows objectEN when the system language is English and objectES for every other language,
 * decided once in Awake; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialLocalization : MonoBehaviour
{
    public GameObject objectEN;
    public GameObject objectES;

    void Awake()
    {
        if (Application.systemLanguage == SystemLanguage.English)
        {
            objectEN.SetActive(true);
            objectES.SetActive(false);
        }
        else
        {
            objectEN.SetActive(false);
            objectES.SetActive(true);
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
