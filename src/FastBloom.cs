using UnityEngine;

/// <summary>
/// The camera's bloom image effect; only its type is used (SceneManager.cameraBloomScript).
/// </summary>
public class FastBloom : MonoBehaviour
{
}
