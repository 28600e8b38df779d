/*
 * Spins the object about its Y and Z axes at rotationspeed degrees per second.
 */
using UnityEngine;

public class Rotationscript : MonoBehaviour
{
    public float rotationspeed;
    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(new Vector3(0f, 1f, 1f) * Time.deltaTime * rotationspeed);
    }
}
