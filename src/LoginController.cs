using UnityEngine;

/// <summary>
/// The login screen: its bulletin panel, and whether the camera size is to change on entering.
/// </summary>
public class LoginController : MonoBehaviour
{
    public static bool startChange;
    public GameObject BullentinPanel;
}
