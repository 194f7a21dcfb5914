/*
 * Shows lines of dialog one at a time in a UI Text, typing each one letter by letter. The first
 * instance to wake becomes the static currentDialog, and the static methods act on it.
 * mostrarTexto loads the lines and shows the panel. Update then calls startDialog, which starts a
 * typing coroutine for each line and hides the panel when pos reaches the number of lines. state
 * is true while a line is on screen. A line advances after a 2 s pause or on Space.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DialogController : MonoBehaviour
{

    public static bool dialogState;

    Text dialogText;

    static bool state;
    static string[] texto;
    public string[] dialog;
    public float tiempoEntreDialogos;
    public Text textoDelDialogo;
    int dialogLen;
    int pos;

    public static DialogController currentDialog = null;


    void Awake() {

        // Later instances keep the first one as currentDialog.
        if (currentDialog == null) {
            currentDialog = this;
        }
        dialogText = GetComponentInChildren<Text>();
        // dialogState is false unless a dialog has started, so the panel starts hidden.
        currentDialog.gameObject.SetActive(dialogState);
    }

    

    public static void mostrarTexto(string[] s) {
        dialogState = true;
        currentDialog.gameObject.SetActive(dialogState);
        currentDialog.dialogText.text = " ";
        // texto is static, so the loaded lines are shared by all instances.
        texto = s;
        currentDialog.pos = 0;
        state = false;
    }

    public static void ocultarText() {
        dialogState = false;
        currentDialog.gameObject.SetActive(dialogState);
    }

    void Update()
    {
        if (currentDialog.isActiveAndEnabled)
        {
            currentDialog.startDialog();
        }

    }

    public void startDialog()
    {
        

        // Space skips to the next line while one is being typed or shown.
        if (Input.GetKeyDown(KeyCode.Space) && state == true)
        {
            // This stops the typing coroutine so it cannot also advance pos. Clearing state then
            // lets the block below start the next line in the same frame.
            StopAllCoroutines();

            state = false;
            currentDialog.pos = currentDialog.pos + 1;
            
            Debug.Log(currentDialog.pos);

        }

        // With 3 lines, pos 0, 1 and 2 each start a line. When pos reaches 3, the check below
        // hides the panel.
        if (state == false && currentDialog.pos < texto.Length)
        {

            state = true;
            Debug.Log(state);

            if (texto.Length != 0 && currentDialog.pos <= (texto.Length + 1))
            {

                state = true;

                StartCoroutine(runDialog(texto[currentDialog.pos], texto.Length));
            }
            else
            {
                Debug.Log("Nada");

            }
        }


        if (currentDialog.pos == texto.Length) {
            ocultarText();
        
        }
       
    }

    IEnumerator runDialog(string dialog, int len)
    {

        // The bound is inclusive, so the last substring is the whole line. For "Hi" the text shows
        // "", then "H", then "Hi", 0.05 s apart.
        for (int j = 0; j <= dialog.Length; j++)
        {

            dialogText.text = dialog.Substring(0, j);

           

            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(2f);

        // This advances only if Space has not already advanced pos for this line.
        if (state == true) {
            currentDialog.pos = currentDialog.pos + 1;
            state = false;
        }

        



    }
}
