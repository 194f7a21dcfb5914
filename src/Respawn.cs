using UnityEngine;

/// <summary>
/// Remembers the last checkpoint touched and moves back there on touching a kill zone.
/// </summary>
public class Respawn : MonoBehaviour
{
    // Start is called before the first frame update
    
    public Transform lastPoint;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.CompareTag("respawn")) {
            lastPoint = other.gameObject.transform;

        }

        if (other.CompareTag("killed")) {

            // Needs a checkpoint touched first or a lastPoint set in the inspector.
            GetComponent<Transform>().position = lastPoint.position;

        }




    }
}
