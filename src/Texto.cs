using UnityEngine;

/// <summary>
/// Holds the lines of text that DialogController shows for one zone or intro.
/// </summary>
public class Texto : MonoBehaviour
{

    public string[] texto;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
