using UnityEngine;

/// <summary>
/// The top-left menu; it reaches the UI receiver.
/// </summary>
public class LeftTopController : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;
}
