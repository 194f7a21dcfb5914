using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name, for use from UI button events.
/// </summary>
public class SceneController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void changeScene(string scene) {

        // The name must be a scene included in the build.
        SceneManager.LoadScene(scene);
    }
}
