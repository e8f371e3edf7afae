/*
 * Chooses which single camera filter, if any, is active for the selected monster and the device's
 * power. Start sets advancedFx once from processor and memory counts and then calls
 * CheckIfWeNeedToActivateSpecialShader. That method turns all five filters off, reads the
 * "Monster" string from PlayerPrefs and turns on at most one filter. It is public, so other code
 * can call it again after the choice changes.
 */
using UnityEngine;

public class ActiveFX : MonoBehaviour
{
    /// <summary>
    /// Set only in Start. Before Start runs it is false, so an earlier call treats the device as
    /// low end.
    /// </summary>
    private bool advancedFx;
    public FilterGrayScale aux1;
    public FilterTVOldMovie aux2;
    public FilterPixelated aux3;
    public FilterArcade aux4;
    public FilterChromatical aux5;
    // Use this for initialization
    void Start()
    {
        // Both checks must pass: at least four cores and at least 1024 of system memory as
        // SystemInfo reports it in megabytes. For example, 4 cores with 2048 gives true, and 8
        // cores with 512 gives false.
        if (SystemInfo.processorCount >= 4)
        {
            int gpuMemorySize = SystemInfo.graphicsMemorySize;
            int systemMemorySize = SystemInfo.systemMemorySize;

            if ((systemMemorySize >= 1024))
            {
                advancedFx = true;
            }
            else
            {
                advancedFx = false;
            }
        }
        else
        {
            advancedFx = false;
        }

        CheckIfWeNeedToActivateSpecialShader();
    }

    void ResetSpecialCameraShaders()
    {
        aux1.enabled = false;
        aux2.enabled = false;
        aux3.enabled = false;
        aux4.enabled = false;
        aux5.enabled = false;
    }

    public void CheckIfWeNeedToActivateSpecialShader()
    {
        // Clearing every filter first lets each branch enable just one. On a device without
        // advancedFx, the robot values leave all five off.
        ResetSpecialCameraShaders();

        if (PlayerPrefs.GetString("Monster") == "king01")//Monster 1 = Ress
        {
            if (advancedFx)
            {
                aux1.enabled = false;
                aux2.enabled = true;
                aux3.enabled = false;
                aux4.enabled = false;
                aux5.enabled = false;
            }
            else
            {
                // king01 is the only value with a fallback on weaker devices: aux1 in place of
                // aux2.
                aux1.enabled = true;
                aux2.enabled = false;
                aux3.enabled = false;
                aux4.enabled = false;
                aux5.enabled = false;
            }
        }
        else if (PlayerPrefs.GetString("Monster") == "robot01")//Monster 2 = Janck
        {
            if (advancedFx)
            {
                aux1.enabled = false;
                aux2.enabled = false;
                aux3.enabled = true;
                aux4.enabled = false;
                aux5.enabled = false;
            }
        }
        else if (PlayerPrefs.GetString("Monster") == "robot02")//Monster 3 = Haggard
        {
            if (advancedFx)
            {
                aux1.enabled = false;
                aux2.enabled = false;
                aux3.enabled = false;
                aux4.enabled = true;
                aux5.enabled = false;
            }
        }
        else if (PlayerPrefs.GetString("Monster") == "robot03")//Monster 4 = Dubo
        {
            if (advancedFx)
            {
                aux1.enabled = false;
                aux2.enabled = false;
                aux3.enabled = false;
                aux4.enabled = false;
                aux5.enabled = true;
            }
        }
        else
        {
            ResetSpecialCameraShaders();
        }
    }
}
