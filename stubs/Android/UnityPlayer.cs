// Java-side stand-in for com.unity3d.player.UnityPlayer, reached through AndroidJavaClass: the
// current activity, and UnitySendMessage, which the engine delivers as a SendMessage to the named object.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("android.app.Activity");

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(gameObjectName);
            if (target == null) Debug.LogWarning("UnitySendMessage: no object named " + gameObjectName);
            else target.SendMessage(methodName, message);
        }
    }
}
