/*
 * Floating shield pickup that rises for 3 seconds and sinks for 3 at speed, over and over. It
 * switches from its spawn sound to the in-game sound once the spawn clip passes 0.4 s. An arrow
 * hitting it removes both the arrow and the orb, resets GameManager's orb spawn timer and sets
 * shieldAvailable on the shooter's current platform.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldOrb : MonoBehaviour
{
    private float time;
    private int up = 1;
    public float speed;
    private bool canPlayOrbInGame = true;

    private void Awake()
    {
        Sounds.MyInstance.PlaySound(Sounds.MyInstance.orbSpawn);
    }

    // Update is called once per frame
    void Update()
    {
        if (canPlayOrbInGame == true)
        {
            if (Sounds.MyInstance.orbSpawn.time > .4f)
            {
                Sounds.MyInstance.PlaySound(Sounds.MyInstance.orbInGame);
                canPlayOrbInGame = false;
            }
        }
        
        if (time < 3 && up == 1)
        {
            transform.Translate(Vector3.up * Time.deltaTime * speed);
            time += Time.deltaTime;
        } else if (up != -1)
        {
            // The direction flips at the top after 3 seconds. The down phase counts time back, and
            // a negative time flips it up again.
            up = up * (-1);
        }

        if (time > 0 && up == -1)
        {
            transform.Translate(Vector3.up * -Time.deltaTime * speed);
            time -= Time.deltaTime;
        }

        if (time < 0)
        {
            up = up * (-1);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // For an arrow tagged TeamA1Arrow, removing six characters leaves Arrow, and removing
        // Arrow leaves TeamA1, the shooter's tag.
        var arrows = col.collider.tag.Remove(0, 6);
        var player = col.collider.tag.Replace("Arrow", "");

        if (arrows == "Arrow")
        {
            Destroy(col.gameObject);
            Instantiate(GameManager.MyInstance.shieldOrbSpawnParticles, transform.position, transform.rotation);
            GameManager.MyInstance.shieldOrbSpawnTimer = 0;
            Sounds.MyInstance.StopSound(Sounds.MyInstance.orbInGame);
            Sounds.MyInstance.PlaySound(Sounds.MyInstance.orbDestroy);
            Destroy(gameObject);
            GameObject.FindGameObjectWithTag(player).GetComponent<Player>().currentPlatform.shieldAvailable = true;
        }
    }
}
