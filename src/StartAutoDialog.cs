using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the intro text at start, then loads the next scene once it is closed.
/// </summary>
public class StartAutoDialog : MonoBehaviour
{
    public Texto txt;
    public DialogController dlg;
   

    // Start is called before the first frame update
    void Start()
    {

        DialogController.mostrarTexto(txt.texto);

    }

    // Update is called once per frame
    void Update()
    {
        onFinishAutoDialog();
    }

    void onFinishAutoDialog() {

        // Runs every frame after the dialog ends, so a new coroutine starts each frame until the
        // scene loads.
        if (DialogController.dialogState == false) {
            Debug.Log("CargarEnemigo");
            StartCoroutine(change());
        }
    
    }

    IEnumerator change() {

        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("RockLevel");
    
    }
}
