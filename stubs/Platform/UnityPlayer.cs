// Stand-in for com.unity3d.player.UnityPlayer, the Unity player's Java class: the current activity,
// and UnitySendMessage, by which the Java side calls a method of a script on a named object.
using UnityEngine;

public class UnityPlayer
{
    public static PlatformActivity currentActivity;

    public static void UnitySendMessage(string objectName, string methodName, string message)
    {
        GameObject.Find(objectName).SendMessage(methodName, message);
    }
}
