/*
 * Each frame the platform box-casts along its forward axis. In SampleScene, once begin is cleared,
 * a hit on a Team-tagged collider marks the platform occupied and any other hit starts a dissolve
 * that fades its color and emission and then removes it. MovePlatform raises the platform by
 * moveUpAmount over several frames. Its child sphere collider and particle effect act as a shield:
 * setting shieldAvailable turns them on, and a shieldCounter of 0 plays the break sound and turns
 * them off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Platform : MonoBehaviour
{
    private float lastYPos;
    private bool movePlatform;
    /// <summary>
    /// Seconds of dissolve so far. It is reset only when it passes 2 or in StopDisolveTimer, so a
    /// paused dissolve keeps the time it has already spent.
    /// </summary>
    private float disolveTimer;
    private bool startDisolveTimer;
    private Color color;
    private Color emissionColor;
    private Color baseEmissionColor;
    private bool isSomeoneOnMe;
    private int colIsActive = 1;
    private bool begin = true;
    internal bool shieldAvailable;
    internal int shieldCounter = 3;
    private float maxdistance = 100;

    public float moveUpAmount = 1f;
    public float moveUpSpeed = 1f;
    private RaycastHit outHit;

    // Start is called before the first frame update
    void Start()
    {
        color = GetComponent<MeshRenderer>().material.color;
        baseEmissionColor = GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
        emissionColor = baseEmissionColor;
    }

    // Update is called once per frame
    void Update()
    {
        // The half-extents are the scale's halves plus 1 in x and y: a scale of (2, 1, 1) gives
        // (2, 1.5, 0.5), cast up to 100 units along forward.
        if (Physics.BoxCast(transform.position, transform.lossyScale / 2 + new Vector3(1, 1, 0), transform.forward, out outHit, transform.rotation, maxdistance))
        {
            if (SceneManager.GetActiveScene().name == "SampleScene" && begin == false)
            {

                // In SampleScene the cast decides the dissolve every frame: a Team-tagged hit
                // pauses it and any other hit starts it; no hit at all starts it in any scene.
                if (outHit.collider.tag.StartsWith("Team"))
                {
                    isSomeoneOnMe = true;
                    startDisolveTimer = false;
                } else
                {
                    isSomeoneOnMe = false;
                    startDisolveTimer = true;
                }
            }
          
        } else
        {
            if (begin == false)
            {
                isSomeoneOnMe = false;
                startDisolveTimer = true;
            }
        }

        if (movePlatform)
        {
            // Translates along the local forward axis but tests world y, so the rise ends on the
            // first frame at or above the recorded height plus moveUpAmount.
            if (gameObject.transform.position.y < lastYPos + moveUpAmount)
            {
                gameObject.transform.Translate(Vector3.forward * Time.deltaTime * moveUpSpeed);
            } else
            {
                movePlatform = false;
            }
        }

        if (startDisolveTimer == true)
        {
            disolveTimer += Time.deltaTime;
            if (disolveTimer > 2f)
            {
                startDisolveTimer = false;
                disolveTimer = 0f;
                Destroy(gameObject);
            }
            else
            {
                // Alpha falls by 1 per second, so from 1 it reaches 0 after about a second and the
                // object is deactivated. Emission is scaled per frame, so at 60 fps it drops to
                // about 0.32 of its value each second.
                color.a -= Time.deltaTime * 1f;
                emissionColor = emissionColor * 0.981f;
                GetComponent<MeshRenderer>().materials[0].color = color;
                GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", emissionColor);

                if (color.a <= 0f)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        // Sets the flag for the next frame. While the cast keeps hitting a Team collider in
        // SampleScene, the flag is cleared again before the timer block, so the timer does not
        // advance.
        if (isSomeoneOnMe == true && startDisolveTimer == false && begin == false)
        {
            startDisolveTimer = true;
        }

        if (shieldAvailable == true)
        {
            GetComponentInChildren<SphereCollider>().enabled = true;
            GetComponentInChildren<Rotationscript>().gameObject.GetComponent<ParticleSystem>().Play();
            shieldCounter = 3;
            shieldAvailable = false;
        }

        if (shieldCounter == 0)
        {
            var sound = Sounds.MyInstance.shieldBreak;
            sound.panStereo = transform.position.x / 10;
            sound.Play();

            GetComponentInChildren<SphereCollider>().enabled = false;
            GetComponentInChildren<Rotationscript>().gameObject.GetComponent<ParticleSystem>().Stop();
            shieldCounter = 3;
            shieldAvailable = false;
        }
    }

    public void MovePlatform()
    {
        // Outside the Menu a platform whose child sphere collider is enabled, meaning it is
        // shielded, is not raised.
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            lastYPos = gameObject.transform.position.y;
            movePlatform = true;
        } else
        {
            if (!GetComponentInChildren<SphereCollider>().enabled)
            {
                lastYPos = gameObject.transform.position.y;
                movePlatform = true;
            }
        }
    }

    internal void StartDisolveTimer()
    {
        startDisolveTimer = true;
    }

    internal void StopDisolveTimer()
    {
        startDisolveTimer = false;
        disolveTimer = 0;
        color.a = 1f;
        GetComponent<MeshRenderer>().materials[0].color = color;
        GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", baseEmissionColor);
        emissionColor = baseEmissionColor;
    }

    private void OnTriggerEnter(Collider other)
    {
        var otherTeamName = other.tag.Replace("Team", "");

        if (SceneManager.GetActiveScene().name == "Menu")
        {
            // In the Menu, begin is cleared only by a non-arrow contact whose tag minus Team
            // (TeamA1 gives A1) appears in this platform's own tag; elsewhere any non-arrow
            // contact clears it.
            if (!other.tag.Contains("Arrow") && tag.Contains(otherTeamName))
            {
                begin = false;
                
            }
        }
        else if (!other.tag.Contains("Arrow"))
        {
            begin = false;
        }

    }
}
