/*
 * Persistent singleton holding the game's audio sources. The last instance to wake becomes
 * MyInstance and survives scene loads. PlaySound and StopSound only forward to the source, and
 * callers that set pan or volume on a shared source leave those settings in place for later plays.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
    private static Sounds myInstance;
    public AudioSource laserCharge;
    public AudioSource laserShoot;
    public AudioSource orbSpawn;
    public AudioSource orbInGame;
    public AudioSource orbDestroy;
    public AudioSource join;
    public AudioSource fireArrow;
    public AudioSource fireBow;
    public AudioSource damage;
    public AudioSource shieldBreak;
    public AudioSource shieldHit;

    public static Sounds MyInstance { get => myInstance; set => myInstance = value; }

    private void Awake()
    {
        myInstance = this;
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlaySound(AudioSource sound)
    {
        sound.Play();
    }

    public void StopSound(AudioSource sound)
    {
        sound.Stop();
    }
}
