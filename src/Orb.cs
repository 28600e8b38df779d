/*
 * Bobs the orb up and down and drives its sounds. Awake plays the spawn sound, and Update switches
 * to the in-game sound once the spawn sound has played past 0.4 seconds. An arrow hit destroys
 * both objects, resets the shared timer and re-enables the laser of the player who shot it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Orb : MonoBehaviour
{   
    void Awake()
    {
        Sounds.MyInstance.PlaySound(Sounds.MyInstance.orbSpawn);
    }

    private bool canPlayOrbInGame = true;

    private void Update()
    {
        if (canPlayOrbInGame && Sounds.MyInstance.orbSpawn.time > 0.4f)
        {
            Sounds.MyInstance.PlaySound(Sounds.MyInstance.orbInGame);
            // Clearing the flag starts the in-game sound only once.
            canPlayOrbInGame = false;
        }

        // The time field rises to 3 while up is 1, then up flips to -1 until time drops below 0.
        if (time < 3 && up == 1)
        {
            transform.Translate(Vector3.up * Time.deltaTime * speed);
            time += Time.deltaTime;
        }
        else if (up != -1)
        {
            up *= -1;
        }

        if (time > 0 && up == -1)
        {
            transform.Translate(Vector3.up * -Time.deltaTime * speed);
            time -= Time.deltaTime;
        }

        if (time < 0)
        {
            up *= -1;
        }
    }

    int up = 1;
    float time;
    public float speed;

    private void OnCollisionEnter(Collision col)
    {
        // A tag matches only if it is six characters plus "Arrow": "ABCDEFArrow" yields "Arrow"
        // here and the player tag "ABCDEF".
        string arrows = col.collider.tag.Remove(0, 6);
        string player = col.collider.tag.Replace("Arrow", "");

        if (arrows == "Arrow")
        {
            Destroy(col.gameObject);
            Instantiate(GameManager.MyInstance.orbSpawnParticles, transform.position, transform.rotation);
            GameManager.MyInstance.inGameTimer = 0;
            Sounds.MyInstance.StopSound(Sounds.MyInstance.orbInGame);
            Sounds.MyInstance.PlaySound(Sounds.MyInstance.orbDestroy);
            Destroy(gameObject);
            GameObject.FindGameObjectWithTag(player).GetComponent<Player>().laserAvailable = true;
        }
    }
}
