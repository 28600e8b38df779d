/*
 * Stores the most recently awakened instance as the static MyInstance; Update does nothing.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    private static PlatformManager myInstance;
    public static PlatformManager MyInstance { get => myInstance; set => myInstance = value; }

    private void Awake()
    {
        myInstance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
