// Stand-in for the CameraFilterPack image effects and the CFX particle effect (outside code that can't be had): only the members the game calls.
// Each is a plain component: the game only switches them on and off (enabled) or finds them.
using UnityEngine;

public class CameraFilterPack_Distortion_ShockWave : MonoBehaviour
{
}

public class CameraFilterPack_Distortion_Dream2 : MonoBehaviour
{
}

public class CameraFilterPack_Vision_Psycho : MonoBehaviour
{
}

public class CameraFilterPack_FX_Drunk : MonoBehaviour
{
}

public class CFX_AutoDestructShuriken : MonoBehaviour
{
}
