/*
 * Serializable tuning data for one floor: a gap plus chance values for exterior and interior
 * events. The Range attributes hold each chance to 0–1 in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class EventKey
{
    public int floor;

    [Header("Exterior")]
    public int gap;
    [Range(0f, 1f)] public float exteriorChance;

    [Header("Exterior Overrides")]
    [Tooltip("Will override all logic (i.e. no cartels, no interiors)")]
    [Range(0f, 1f)] public float overrideChance;
    [Range(0f, 1f)] public float flameguys;
    [Range(0f, 1f)] public float hammers;

    [Header("Interior")]
    [Range(0f, 1f)] public float interiorChance;
    [Range(0f, 1f)] public float fire;
    [Range(0f, 1f)] public float police;
    [Range(0f, 1f)] public float militar;
    [Range(0f, 1f)] public float girl;
}
