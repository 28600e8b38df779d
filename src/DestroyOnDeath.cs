/*
 * Destroys its GameObject once the attached ParticleSystem stops playing.
 */
using UnityEngine;

public class DestroyOnDeath : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (!GetComponent<ParticleSystem>().isPlaying)
            Destroy(gameObject);
    }
}
