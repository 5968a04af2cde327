using UnityEngine;

/// <summary>
/// Marker class only; checkpoints are detected by the "Respawn Point" tag.
/// </summary>
public class RespawnPoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
