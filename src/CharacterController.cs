using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Empty behaviour; it shares its name with Unity's built-in CharacterController component.
/// </summary>
public class CharacterController : MonoBehaviour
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
