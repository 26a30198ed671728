/*
 * Registers the game's singleton services with the ServiceLocator on the same GameObject under
 * string keys, then initializes them in one call.
 */
using UnityEngine;

public class ServiceBootStrap : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        ServiceLocator serviceloc = gameObject.GetComponent<ServiceLocator>();
        serviceloc.addService(TimerManager.instance, "timeManager");
        serviceloc.addService(DLCService.instance, "DLCService");
        serviceloc.addService(AudioService.instance, "AudioService");
        serviceloc.addService(AnalyticsService.instance, "AnalyticsService");
        // GameCenterService gets a fresh instance here, assigned before it is registered below.
        GameCenterService.instance = new GameCenterService();
        serviceloc.addService(GameStateService.instance, "gameState");
        serviceloc.addService(OutwittersOnlineService.instance, "outwittersOnline");
        serviceloc.addService(GameCenterService.instance, "gameCenter");
        serviceloc.addService(TurnListCacheService.instance, "turnListCache");

        // Runs after every addService call above.
        serviceloc.initServices();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
