// Java-side stand-in for org.roid.sharp.ILBridge, reached through AndroidJavaClass: exit ends the
// application.
using UnityEngine;

namespace org.roid.sharp
{
    public static class ILBridge
    {
        public static void exit(AndroidJavaObject activity)
        {
            Debug.Log("ILBridge: exit");
            Application.Quit();
        }
    }
}
