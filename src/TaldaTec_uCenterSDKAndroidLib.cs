/*
 * Declares four empty classes, two of them components under the Scripts menu.
 */
using UnityEngine;

[AddComponentMenu("Scripts/UCGameSdk")]
public class UCGameSdk : MonoBehaviour {
}

[AddComponentMenu("Scripts/UCCallbackMessage")]
public class UCCallbackMessage : MonoBehaviour {
}


public class UCStatusCode {

}

public class UCConstants {
}
