/*
 * Launches a projectile from the player's facing side, with an upward kick of 3. The direction
 * comes from the mirror flag of the object tagged "Player". The projectile then keeps a constant
 * horizontal speed and destroys itself after 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Proyectil : MonoBehaviour
{
    // Start is called before the first frame update

    Rigidbody2D r;
    public float proyectilV;
    CharacterController1 c;

    void Start()
    {
        r = GetComponent<Rigidbody2D>();
        c = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController1>();
        StartCoroutine(life());

        if(c.mirror ==false)
        { 
            r.velocity = new Vector2(proyectilV, r.velocity.y + 3);
        }
        else
        {
            // The sign is flipped here, so Update carries the leftward speed on.
            proyectilV = (-proyectilV);
            r.velocity = new Vector2(proyectilV, r.velocity.y + 3);
            GetComponent<Transform>().localScale = new Vector2(-1, 1);


        }

        


    }

    // Update is called once per frame
    void Update()
    {
        // This is reapplied every frame so friction or drag cannot slow it horizontally.
        r.velocity = new Vector2(proyectilV, r.velocity.y);
        
    }


    IEnumerator life() {
        yield return new WaitForSeconds(3);
        Destroy(this.gameObject); 
    }




}
