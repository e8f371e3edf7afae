using UnityEngine;

public class AppsFlyerDelegate : MonoBehaviour 
{
    public string devKey;
    public string appStoreId;

    void Start () 
    {
        // These two lines are required in order to start AppsFlyer tracking
        AppsFlyer.setAppsFlyerKey(devKey);
        AppsFlyer.setAppID(appStoreId);

        // Launch is tracked only after the key and app ID are set.
        AppsFlyer.trackAppLaunch (); 
    }
}
