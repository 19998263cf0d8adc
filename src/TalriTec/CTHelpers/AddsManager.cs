/*
 * Declares only fields: a load-screen texture, a shared instance, static showing, waiting and
 * timeout flags, and event strings.
 */
using UnityEngine;

public class AddsManager : MonoBehaviour
{
    public UnityEngine.GUITexture loadScreen;
    static bool isAdShowing = false;
    float lastTime;
    static AddsManager instance = null;
    string lastEvent = string.Empty;
    string lastPlacement = string.Empty;
    public static bool WaitingForAd = false;
    static bool timedout;
}
