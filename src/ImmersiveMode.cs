/*
 * Bridges to a Java plugin class on Android. The static constructor looks up the plugin class and
 * the current Unity activity once, and enableImmersive passes that activity to the plugin's static
 * ImmersiveMode method.
 */
using UnityEngine;

public class ImmersiveMode : MonoBehaviour {

    static private AndroidJavaClass cls_Facade;
    static private AndroidJavaObject obj_Activity;



    static ImmersiveMode()
    {
        Debug.Log("inside GA constructor");
        cls_Facade = new AndroidJavaClass("com.quaravo.immersiveplugin.ImmersivePlugin");

        Debug.Log("facade is " + cls_Facade);

        AndroidJavaClass unityCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        obj_Activity = unityCls.GetStatic<AndroidJavaObject>("currentActivity");
    }



    static public void enableImmersive()
    {
        print("######## enableImmersive unity");
        cls_Facade.CallStatic("ImmersiveMode", new object[] { obj_Activity });
    }
}
