/*
 * Makes the camera trail the player with a lag and a horizontal lead. Each physics step it eases a
 * signed lead factor toward +1 or -1 while the player moves in the facing direction. It then moves
 * five percent of the way toward the player position shifted by up to four units, keeping z at
 * -10.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    GameObject player;
    Vector3 pos;
    float directionStrength;
    bool wasFacingRight = true;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("GameAssets/Wizard");
    }

    void FixedUpdate()
    {
        if (player.GetComponent<PlayerController>().isFacingRight)
        {
            // On the first step after a turn, wasFacingRight still holds the old facing, so the
            // lead only starts moving on the following step. At 0.5 per second of movement, going
            // from 0 to full lead takes two seconds.
            if (wasFacingRight && player.GetComponent<Rigidbody2D>().velocity.x != 0) 
            {
                directionStrength += Time.deltaTime * 0.5f;
                if (directionStrength > 1) directionStrength = 1;
            } 
                
            // Example: player x 10, camera x 6, lead 1 gives a target of 14, so the new x is 6 +
            // (14 - 6) * 0.05 = 6.4.
            pos = (player.transform.localPosition + new Vector3(4, 0, 0) * directionStrength
            - transform.localPosition) * 0.05f + transform.localPosition;
            wasFacingRight = true;
        }
        else
        {
            if (!wasFacingRight && player.GetComponent<Rigidbody2D>().velocity.x != 0) 
            {
                directionStrength -= Time.deltaTime * 0.5f;
                if (directionStrength < -1) directionStrength = -1;
            } 
                
            pos = (player.transform.localPosition + new Vector3(4, 0, 0) * directionStrength
            - transform.localPosition) * 0.05f + transform.localPosition;
            wasFacingRight = false;
        }
        

        
        transform.localPosition = new Vector3(pos.x, pos.y, -10);
    }

}
