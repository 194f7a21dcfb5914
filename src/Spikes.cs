using UnityEngine;

/// <summary>
/// Empty behaviour; hazards act through the "killed" tag checked in Respawn.
/// </summary>
public class Spikes : MonoBehaviour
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
