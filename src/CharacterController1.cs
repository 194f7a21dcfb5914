/*
 * Moves a 2D player from keyboard keys or from flags set by the public touch setters, and flips
 * its sprite to face the direction of travel. FixedUpdate refreshes the ground check and eases the
 * camera after the player, and Update turns the chosen speed into Rigidbody velocity. All movement
 * input is ignored while DialogController.dialogState is true. Walking into a trigger tagged
 * "dialog" passes that trigger's lines to DialogController, which sets that flag, and then
 * destroys the trigger.
 */
using UnityEngine;

public class CharacterController1 : MonoBehaviour
{

    public Transform camara;
    public Rigidbody2D r;
    public Transform t;

    public float moveSpeed;
    public float jumpSpeed;
    int jumpNumber;
    bool isGrounded;

    public LayerMask collisionLayer;
    public GameObject collisionPoint;
    public float radius;

    /// <summary>
    /// Static, so it is shared by every instance.
    /// </summary>
    public static bool talking;
    public DialogController dlg; 

    float x;
    float y;
    public bool mirror;

    bool left;
    bool right;
    bool jmp;
    bool fire;

    public GameObject proyectil;
    public Transform proyectilPos;
    
    // Start is called before the first frame update
    void Start()
    {
        r = GetComponent<Rigidbody2D>();
        t = GetComponent<Transform>();
        talking = false;

        
    }

    private void FixedUpdate()
    {

        // The result is true when any collider on collisionLayer lies within radius of
        // collisionPoint.
        isGrounded = Physics2D.OverlapCircle(collisionPoint.transform.position, radius, collisionLayer);

        // Eases the camera toward a point 4 units right of and 2.5 above the player, at z -10.
        // With a 0.02 s step the factor is 0.1, so each step covers a tenth of the remaining gap.
        camara.position = Vector3.Lerp(camara.position, new Vector3(t.position.x + 4, t.position.y + 2.5f, -10), Time.deltaTime * 5);
    }

    // Update is called once per frame
    void Update()
    {
        move();
        // Only the horizontal part is replaced, so the vertical speed from gravity or a jump set
        // in move is kept.
        r.velocity = new Vector2(x, r.velocity.y);
        
        

    }
    void move() {
        // Reset on every call, so with no input, or while a dialog is open, the player stops
        // horizontally.
        x = 0;

        if (DialogController.dialogState == false)
        {
            // Left is tested first, so it wins when both directions are held.
            if (Input.GetKey("a") || left == true)
            {
                x = moveSpeed * -1;
                mirror = true;

            }
            else if (Input.GetKey("d") || right == true)
            {

                x = moveSpeed;
                mirror = false;
            }

            if (Input.GetKeyDown("w") || jmp == true)
            {

                // This allows one jump before the counter is reset. The reset below runs after
                // this check in the same call, so the counter only stays at 1 once the ground
                // check reports false.
                if (jumpNumber < 1)
                {

                    r.velocity = new Vector2(r.velocity.x, jumpSpeed);
                    jumpNumber++;

                }

            }

            // A touch flag stays true until it is cleared, so while it is set a projectile spawns
            // on every frame, not only on the first one.
            if (Input.GetKeyDown(KeyCode.Space) || fire == true)
            {


                Instantiate(proyectil, proyectilPos.position, Quaternion.identity);
            }


            if (isGrounded == true)
            {
                jumpNumber = 0;
            }
            // Applied every frame from mirror, so the facing direction survives when the player
            // stops.
            if(mirror == true)
            {
                t.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                t.localScale = new Vector3(1, 1, 1);
            }
        }
    }



    /// <summary>
    /// The setters only store flags. move reads them on later frames.
    /// </summary>
    public void touchInput(bool left, bool right, bool jmp, bool fire) {
        this.left = left;
        this.right = right;
        this.jmp = jmp;
        this.fire = fire;        


    }

    public void horizontal1(bool a) {

        if (a == true)
        {
            left = true;
        }
        else
        {
            left = false;
        }
    }

    public void horizontal2(bool a)
    {

        if (a == true)
        {
            right = true;
        }
        else
        {
            right = false;
        }
    }

    public void jmpv(bool a) {

        if (a == true)
        {
            jmp = true;
        }
        else
        {
            jmp = false;
        }
    }

    public void Fire(bool a) {
        if (a == true)
        {
            fire = true;
        }
        else
        {
            fire = false;
        }
    }

    
    private void OnTriggerEnter2D(Collider2D other)
    {
        

        // The trigger must carry a Texto component, and it is destroyed so its dialog plays only
        // once.
        if (other.tag == "dialog") {

            DialogController.mostrarTexto(other.GetComponent<Texto>().texto);
            Destroy(other.gameObject);
        }

    }
}
