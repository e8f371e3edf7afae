/*
 * Wraps a shared material with a per-owner copy whose main texture can be switched among a list.
 * InstantiateMaterial must run before Use, and DestroyMaterial frees the copy.
 */
using UnityEngine;

[System.Serializable]
public class SkinnableMaterial
{
    public Material material;

    internal Material instanceMaterial;

    public Texture[] textures;

    public void InstantiateMaterial ()
    {
        instanceMaterial = Object.Instantiate(material) as Material;
    }

    public void DestroyMaterial ()
    {
        Object.Destroy(instanceMaterial);
    }

    public void Use (int index)
    {
        if (!instanceMaterial)
            return;

        // Out-of-range indexes are clamped: with three textures, 7 picks index 2 and -3 picks 0.
        index = Mathf.Clamp(index, 0, textures.Length - 1);

        if (!textures[index])
            return;

        instanceMaterial.mainTexture = textures[index];
    }
}
