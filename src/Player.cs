/*
 * Controls one player. The input callbacks only store values or flags, and Update turns them into
 * velocity, animator layer weights, bow charge and the laser shot. Shoot takes two presses for the
 * bow: the first starts charging and the second releases an arrow scaled by the charge. A granted
 * laser fires on one press and is spent on the next. An arrow colliding with the player raises the
 * player's current platform, and shields on platforms in platformsAlreadyHit break when the laser
 * is removed 0.1 s after it appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [SerializeField] private Rigidbody rb;
    public float moveSpeed;
    public float jumpStrength;
    public GameObject bow;
    public GameObject arrowSpawnPoint;
    public GameObject particleSpawnPoint;
    public GameObject arrow;
    public float maxCharge;
    public float minCharge;
    public float chargeSpeed;
    public float aimSensitivity = 1;
    /// <summary>
    /// Update lights one dot for each 200 of charge.
    /// </summary>
    public GameObject[] chargeDots = new GameObject[5];
    private bool isGarshing;
    private bool isPoweringUp;
    private float chargeValue;
    private Vector2 movement;
    private Vector2 aiming;
    [SerializeField] private bool grounded = true;
    private string currentPlatformName = "";
    private float alpha = 1f;
    private int layerMask = -1;
    private Animator characterAnimator;
    public GameObject laser;
    public Material ownColor;
    public int mvpCount;
    public ParticleSystem laserCharge;
    public ParticleSystem laserShot;
    public TextMesh powerWidget;
    private float laserDestroyTimer;
    /// <summary>
    /// Slots for platforms hit by the laser. Each non-null entry has its shieldCounter zeroed when
    /// the laser is removed, and then every slot is cleared.
    /// </summary>
    public Platform[] platformsAlreadyHit = new Platform[200];
    internal bool isAlive = true;
    public GameObject headCollider;
    public GameObject bodyCollider;
    public Material arrowMaterial;
    private Platform lastPlatform;

    private GameObject dissolvingPlatform;
    private Color dissolvingPlatformOldColor;
    private bool dissolve;
    private float platformDisolveTimer;
    private bool startPlatformDisolveTimer;

    internal Platform currentPlatform;

    private ParticleSystem tempLaserCharge;
    private ParticleSystem tempLaserShot;
    private bool activateLaser;
    internal bool laserAvailable;
    private GameObject m_laserInstance;
    private bool coolDown;
    private float aimValue;
    private float upWeight;
    private float downWeight;
    private int isAimingUp;

    private TextMesh m_powerWidget;
    private bool brokeShield;
    private bool laserCounterActive;
    /// <summary>
    /// Guards the Death trigger so that GameManager hears of this player's death only once.
    /// </summary>
    private bool alreadyDiedLol;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        characterAnimator = GetComponent<Animator>();

        for (int i = 0; i < chargeDots.Length; i++)
        {
            chargeDots[i].GetComponent<SpriteRenderer>().color = ownColor.color;
        }
    }

    public void SetColliderTags()
    {
        bodyCollider.tag = tag;
        headCollider.tag = tag;
    }

    // Update is called once per frame
    void Update()
    {
        // Caps upward speed: a y velocity of 6 or more is cut to 4, so 7 becomes 4.
        if (GetComponent<Rigidbody>().velocity.y >= 6)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, 4, GetComponent<Rigidbody>().velocity.z);
        }
        // Animator layers used here: 1 aim down, 2 aim up, 3 shoot, 4 walk, 5 walk while garshing.
        upWeight = characterAnimator.GetLayerWeight(2);
        downWeight = characterAnimator.GetLayerWeight(1);
        //shoot
        var clipInfo = characterAnimator.GetNextAnimatorStateInfo(3);

        // When layer 3 is heading back to InitialState the shot animation is over, so Shoot is
        // cleared and the layer is muted.
        if (clipInfo.IsName("InitialState"))
        {
            characterAnimator.SetBool("Shoot", false);
            characterAnimator.SetLayerWeight(3, 0f);
        }

        //Aiming
        if (aiming.y > 0)
        {
            isAimingUp = 1;
        }
        else if (aiming.y < 0)
        {
            isAimingUp = -1;
        }
        else
        {
            isAimingUp = 0;
        }

        // The opposite aim is blended out first. Aiming down lowers the up layer by aimSensitivity
        // per second, and only once that layer is 0 does it raise the down layer at twice that
        // rate; aiming up mirrors this. A weight that overshoots below 0 or above 1 is snapped
        // back on the next frame. No vertical input leaves both weights as they are.
        switch (isAimingUp)
        {
            case -1:
                {
                    if (upWeight != 0)
                    {
                        if (upWeight < 0)
                        {
                            characterAnimator.SetLayerWeight(2, 0);
                        }
                        else
                        {
                            characterAnimator.SetLayerWeight(2, upWeight - aimSensitivity * Time.deltaTime );
                        }
                        if (upWeight == 0)
                        {
                            aimValue = 0;
                        }
                    }
                    else
                    {
                        if (downWeight > 1)
                        {
                            characterAnimator.SetLayerWeight(1, 1);
                        }
                        else
                        {
                            characterAnimator.SetLayerWeight(1, downWeight + aimSensitivity * Time.deltaTime * 2);
                        }
                    }
                    break;
                }
            case 1:
                {
                    if (downWeight != 0)
                    {
                        if (downWeight < 0)
                        {
                            characterAnimator.SetLayerWeight(1, 0);
                        }
                        else
                        {
                            characterAnimator.SetLayerWeight(1, downWeight - aimSensitivity * Time.deltaTime * 2);
                        }
                        if (downWeight == 0)
                        {
                            aimValue = 0;
                        }
                    }
                    else
                    {
                        if (upWeight > 1)
                        {
                            characterAnimator.SetLayerWeight(2, 1);
                        }
                        else
                        {
                            characterAnimator.SetLayerWeight(2, upWeight + aimSensitivity * Time.deltaTime);
                        }
                    }
                    break;
                }
        }

        // Horizontal speed comes straight from input and vertical speed is kept. The two-argument
        // Vector3 constructor forces z to 0.
        rb.velocity = new Vector3(movement.x * moveSpeed, rb.velocity.y);

        if (isPoweringUp == true && chargeValue < maxCharge)
        {
            // Charge grows by chargeSpeed per second until it reaches maxCharge, and the layer 3
            // weight is charge/1000.
            chargeValue += Time.deltaTime * chargeSpeed;
            characterAnimator.SetLayerWeight(3, chargeValue / 1000);

            foreach (var dot in chargeDots)
            {
                dot.SetActive(false);
            }

            // The loop runs while i < charge/200, so a charge of 450 lights dots 0 to 2; the i < 5
            // check keeps it within the first five dots.
            for (int i = 0; i < (chargeValue / 200); i++)
            {
                if (i < 5)
                {
                    chargeDots[i].SetActive(true);
                }
            }
        }

        if (grounded == true)
        {
            // Moving left plays the reverse walk, and the walk layer weight is set to the absolute
            // x speed.
            if (rb.velocity.x < 0)
            {
                characterAnimator.SetBool("ReverseWalk", true);
            }
            else
            {
                characterAnimator.SetBool("ReverseWalk", false);
            }

            if (isGarshing == true)
            {
                characterAnimator.SetLayerWeight(5, Math.Abs(rb.velocity.x));
            }
            else
            {
                characterAnimator.SetLayerWeight(4, Math.Abs(rb.velocity.x));
                characterAnimator.SetLayerWeight(5, 0f);
            }

            if (rb.velocity.x == 0)
            {
                characterAnimator.SetLayerWeight(4, 0f);
                characterAnimator.SetLayerWeight(5, 0f);
            }
        } else
        {
            characterAnimator.SetLayerWeight(4, 0f);
            characterAnimator.SetLayerWeight(5, 0f);
        }

        if (laserCounterActive == true)
        {
            laserDestroyTimer += Time.deltaTime;
        }
      
        // About 0.1 s after the laser appears, its instance is destroyed. Every recorded platform
        // then has its shieldCounter zeroed, so Platform.Update breaks that shield on its next
        // frame, and the hit list is emptied.
        if (laserDestroyTimer > .1f)
        {
            Destroy(m_laserInstance);


            foreach (var platform in platformsAlreadyHit)
            {
                if (platform != null)
                {
                    platform.shieldCounter = 0;
                    brokeShield = true;
                }
          
            }

            for (int i = 0; i < platformsAlreadyHit.Length; i++)
            {
                platformsAlreadyHit[i] = null;
            }

            if (brokeShield == true)
            {
                Sounds.MyInstance.PlaySound(Sounds.MyInstance.shieldBreak);
            }

            laserCounterActive = false;
            laserDestroyTimer = 0f;
        }

        // The shot waits until tempLaserCharge compares equal to null. For a Unity object this
        // also holds once the object has been destroyed, so the beam appears only after the charge
        // effect object is gone.
        if (activateLaser == true && tempLaserCharge == null)
        {
            laserDestroyTimer = 0;
            laserCounterActive = true;
            tempLaserShot = Instantiate(laserShot, arrowSpawnPoint.transform.position, particleSpawnPoint.transform.rotation);
            Sounds.MyInstance.PlaySound(Sounds.MyInstance.laserShoot);
            tempLaserShot.transform.parent = particleSpawnPoint.transform;

            // The beam is parented to the particle spawn point and turned 90 degrees about y, and
            // laserDestroyTimer times it from this frame.
            m_laserInstance = Instantiate(laser, particleSpawnPoint.transform.position, particleSpawnPoint.transform.rotation * Quaternion.Euler(0, 90, 0), particleSpawnPoint.transform);
            activateLaser = false;
        }
    }
    #region Inputs
    private void OnGarshing(InputValue Values)
    {
        // Works as a toggle: a downward value while not garshing starts it, and any other event,
        // including a second downward one, stops it.
        if (Values.Get<Vector2>().y < 0f && isGarshing == false)
        {
            characterAnimator.SetBool("Garsh", true);
            isGarshing = true;
        }
        else
        {
            characterAnimator.SetBool("Garsh", false);
            isGarshing = false;
        }
    }

    private void OnGarshingKeyBoard(InputValue Values)
    {
        if (Values.Get<float>() < 0f && isGarshing == false)
        {
            characterAnimator.SetBool("Garsh", true);
            isGarshing = true;
        }
        else
        {
            characterAnimator.SetBool("Garsh", false);
            isGarshing = false;
        }
    }

    private void OnJump(InputValue Values)
    {
        // One jump per landing: grounded stays false until a trigger or a Platform collision sets
        // it again.
        if (grounded == true)
        {
            rb.AddForce(0, jumpStrength, 0);
            characterAnimator.SetBool("Jump", true);
            characterAnimator.SetBool("Landed", false);
            grounded = false;
        }
    }


    private void OnShoot()
    {
        // Bow path: the first press starts charging at minCharge and the second fires. Sound
        // volume is charge/6000, so a charge of 3000 plays at 0.5.
        if (laserAvailable == false)
        {
            coolDown = false;
            if (isPoweringUp == false)
            {
                isPoweringUp = true;
                chargeValue = minCharge;
            }
            else
            {
                var arrowSound = Sounds.MyInstance.fireArrow;
                var bowSound = Sounds.MyInstance.fireBow;
                bowSound.volume = chargeValue / 6000;
                arrowSound.volume = chargeValue / 6000;
                bowSound.panStereo = transform.position.x / 10;
                arrowSound.panStereo = transform.position.x / 10;
                bowSound.Play();
                arrowSound.Play();
                Fire();
                isPoweringUp = false;

                foreach (var dot in chargeDots)
                {
                    dot.SetActive(false);
                }
            }
        } else
        {
            foreach (var dot in chargeDots)
            {
                dot.SetActive(false);
            }

            // A granted laser fires on the first press, which sets coolDown. The next press finds
            // coolDown set and withdraws laserAvailable, which returns Shoot to the bow.
            if (coolDown == false)
            {
                FireLaser();
            } else
            {
                laserAvailable = false;
            }
        }
    }

    private void OnAiming(InputValue Values)
    {
        aiming = Values.Get<Vector2>();
    }

    private void OnAimingKeyBoard(InputValue Values)
    {
        aiming = new Vector2(0, Values.Get<float>());
    }

    private void OnMove(InputValue value)
    {
        movement = value.Get<Vector2>();
    }

    private void OnMoveKeyBoard(InputValue value)
    {
        movement = new Vector2(value.Get<float>(), 0);
    }
    #endregion

    private void FireLaser()
    {
        coolDown = true;
        tempLaserCharge = Instantiate(laserCharge, arrowSpawnPoint.transform.position, particleSpawnPoint.transform.rotation);
        Sounds.MyInstance.PlaySound(Sounds.MyInstance.laserCharge);
        tempLaserCharge.transform.parent = particleSpawnPoint.transform;
        activateLaser = true;
    }

    internal void MoveMyPlatformUp()
    {
        var sound = Sounds.MyInstance.damage;
        sound.panStereo = transform.position.x / 10;
        sound.Play();

        // Needs currentPlatform to have been set by a platform trigger. Outside the Menu the
        // platform itself will not rise while shielded.
        currentPlatform.MovePlatform();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Death" && alreadyDiedLol == false)
        {
            alreadyDiedLol = true;
            OnDeath();
        }

        if (col.tag.StartsWith("Team"))
        {
            grounded = true;
        }

        // Any trigger counts as landing, not only Team-tagged ones.
        grounded = true;
        characterAnimator.SetBool("Jump", false);
        characterAnimator.SetBool("Landed", grounded);

        // Platform tags match without regard to case, and in the Menu spawn points count too.
        // Floor and Laser are excluded by exact tag.
        if (col.tag.ToLower().Contains("platform") || (SceneManager.GetActiveScene().name == "Menu" && col.tag.ToLower().Contains("spawnpoint")))
        {
            if (col.tag != "Floor" && col.tag != "Laser")
            {
                if (currentPlatform != null)
                {
                    lastPlatform = currentPlatform;
                }

                currentPlatform = col.GetComponent<Platform>();

                // Entering a platform with the same name as the previous current one cancels its
                // dissolve, so landing on it again keeps it alive.
                if (lastPlatform != null)
                {
                    if (col.GetComponent<Platform>().gameObject.name == lastPlatform.name)
                    {
                        col.GetComponent<Platform>().StopDisolveTimer();
                    }
                }
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.collider.tag.Contains("Platform"))
        {
            grounded = true;
            characterAnimator.SetBool("Landed", true);
        }

        // An arrow hitting this player raises the player's own platform, and then the arrow is
        // destroyed.
        if (col.collider.tag.Contains("Arrow"))
        {
            MoveMyPlatformUp();
            Destroy(col.gameObject);
      
        }

        if (col.collider.tag == "Death")
        {
            Sounds.MyInstance.PlaySound(Sounds.MyInstance.damage);
            Destroy(gameObject);
        }
    }

    private void Fire()
    {
        // Drops the first four characters, so TeamA1 gives A1. Team A arrows go on layer 10 and
        // all others on layer 11.
        string team = tag.Remove(0,4);
        GameObject tempArrow = Instantiate(arrow, arrowSpawnPoint.transform.position, bow.transform.rotation);
        // The color is written to the arrowMaterial asset itself before that material is assigned
        // to the arrow.
        arrowMaterial.color = ownColor.color;
        arrowMaterial.SetColor("_EmissionColor", ownColor.color);
        tempArrow.GetComponent<Renderer>().material = arrowMaterial;
        tempArrow.GetComponentInChildren<ParticleSystem>().startColor = ownColor.color;
        // Gives a tag such as TeamA1Arrow. ShieldOrb strips six characters from it to test for
        // Arrow, and removes Arrow to find the shooter.
        tempArrow.tag = tag + "Arrow";

        if (team.StartsWith("A"))
        {
            tempArrow.layer = 10;
        } else
        {
            tempArrow.layer = 11;
        }

        characterAnimator.SetBool("Shoot", true);

        // The force points along the spawn point's negative up axis, with magnitude equal to the
        // charge.
        tempArrow.GetComponent<Rigidbody>().AddForce(arrowSpawnPoint.transform.up * -chargeValue);
    }

    public void UpdateMyMvpCount(int value)
    {
        mvpCount += value;
    }

    public void OnDeath()
    {
        GameManager.MyInstance.OnGameFinished(this);
    }
}
