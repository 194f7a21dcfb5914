using UnityEngine;

/// <summary>
/// Looks up a DialogController on its own GameObject only.
/// </summary>
public class GameManager : MonoBehaviour
{
    // Start is called before the first frame update

    public DialogController dialog;


    void Start()
    {
        dialog = GetComponent<DialogController>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
