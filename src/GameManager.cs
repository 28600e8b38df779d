/*
 * Runs the match flow across the Menu scene and SampleScene, exposed to other scripts through the
 * static MyInstance that Awake sets. In the menu, ChangePlayerCount steps the player count by two,
 * shows the matching team platforms and raises PlayerCountChangedEventHandler. StartGame freezes
 * the players and starts a countdown; when it reaches zero, Update saves the count to PlayerPrefs
 * and loads SampleScene. There, Awake reads the count back to activate platforms, Start places
 * players and tallies each team, Update spawns orbs on timers, and OnGameFinished removes dead
 * players and announces the winner and MVP once a team is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	//MANAGER
	//Singleton initialization
	static GameManager myInstance;

	public bool leadingPlayer;
	/// <summary>
	/// Living players per team, counted in Start and lowered in OnGameFinished; a zero on either
	/// side ends the match.
	/// </summary>
	public int counterTeamA;
	public int counterTeamB;

	/// <summary>
	/// Read each frame by Helper to pick which player prefab joins next.
	/// </summary>
	public int playerIndex = 0;

	public GameObject orb;
	public GameObject orbSpawnParticles;
	public GameObject shieldOrbSpawnParticles;
	public GameObject shieldOrb;
	public GameObject playerOne;
	public GameObject playerTwo;
	public GameObject playerThree;
	public GameObject playerFour;
	public GameObject playerFive;
	public GameObject playerSix;
	public GameObject playerSeven;
	public GameObject playerEight;

	public GameObject plattform_L1;
	public GameObject plattform_L2;
	public GameObject plattform_L3;
	public GameObject plattform_L4;
	public GameObject plattform_R1;
	public GameObject plattform_R2;
	public GameObject plattform_R3;
	public GameObject plattform_R4;

	private int countTeamA;
	private int countTeamB;
	/// <summary>
	/// Seconds since the last orb spawn; it is reset only when an orb is actually spawned.
	/// </summary>
	public float inGameTimer;
	public float shieldOrbSpawnTimer;

	/// <summary>
	/// Seconds shown before the scene switch; Update restores the same 4.2 after each run.
	/// </summary>
	private float countDown = 4.2f;
	private bool startCountDown;
	/// <summary>
	/// Kept even and within 2 to 8 by ChangePlayerCount; it decides how many platforms per side are
	/// shown.
	/// </summary>
	internal int playercount = 2;
	internal int playersInGame = 0;
	public event EventHandler PlayerCountChangedEventHandler;

	/// <summary>
	/// Filled only in the Menu scene's Start, so UpdatePlatforms relies on Start having run there.
	/// </summary>
	private List<Platform> platforms;

    private void PlayerChangedEvent()
	{
        if (PlayerCountChangedEventHandler != null)
        {
            PlayerCountChangedEventHandler(this, new EventArgs());
        }
	}

    public static GameManager MyInstance { 
        get { 
            return myInstance;
        } 
        set { 
            myInstance = value;
        }
    }

    internal void SetPlayerModel(PlayerInputManager inputManager)
    {
		inputManager.playerPrefab = playerOne;
		print("I have been called");
    }

    private bool gameIsFinished;
    void Awake()
    {
        // Each Awake overwrites the shared instance, so the most recently awakened manager is the
        // one other scripts reach.
        MyInstance = this;

        if(SceneManager.GetActiveScene().name == "SampleScene")
        {
            foreach(var player in FindObjectsOfType<Player>())
            {
                player.currentPlatform = null;
            }

            // PlayerPrefs.GetInt returns 0 when the key was never saved; 0 matches no case, so no
            // platform is activated. Otherwise the value comes from Update just before SampleScene
            // is loaded.
            playercount = PlayerPrefs.GetInt("playercount");
            // Each case activates playercount / 2 platforms per side, e.g. 6 turns on L1 to L3 and
            // R1 to R3.
            switch (playercount)
            {
                case 2:
                    plattform_L1.SetActive(true);
                    plattform_R1.SetActive(true);
                    break;
                case 4:
                    plattform_L1.SetActive(true);
                    plattform_L2.SetActive(true);
                    plattform_R1.SetActive(true);
                    plattform_R2.SetActive(true);
                    break;
                case 6:
                    plattform_L1.SetActive(true);
                    plattform_L2.SetActive(true);
                    plattform_L3.SetActive(true);
                    plattform_R1.SetActive(true);
                    plattform_R2.SetActive(true);
                    plattform_R3.SetActive(true);
                    break;
                case 8:
                    plattform_L1.SetActive(true);
                    plattform_L2.SetActive(true);
                    plattform_L3.SetActive(true);
                    plattform_L4.SetActive(true);
                    plattform_R1.SetActive(true);
                    plattform_R2.SetActive(true);
                    plattform_R3.SetActive(true);
                    plattform_R4.SetActive(true);
                    break;
            }
        }
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            UIManager.MyInstance.ChangePlayerCountLBL(playercount.ToString());
            // FindObjectsOfType finds only active objects, so the list is captured before the
            // platforms are deactivated, and UpdatePlatforms can still reach them afterwards.
            platforms = new List<Platform>(FindObjectsOfType<Platform>());
            foreach (Platform platform in platforms)
            {
                platform.gameObject.SetActive(false);
            }
            UpdatePlatforms();
        }
        else if (SceneManager.GetActiveScene().name == "SampleScene")
        {
            foreach (var player in FindObjectsOfType<Player>())
            {
                try
                {
                    // A throw here (for example, no spawn point matching the tag) skips this
                    // player's team count too. It is logged, and the loop goes on with the
                    // remaining players.
                    SetSpawnPoint(player);
                    // Any tag without "teama" is counted as team B.
                    if (player.tag.ToLower().Contains("teama"))
                    {
                        counterTeamA++;
                    }
                    else
                    {
                        counterTeamB++;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Sets the players spawn point in the targets area and dertermines if players team is on the left or right side
    /// </summary>
    /// <param name="element"></param>
    private void SetSpawnPoint(Player element)
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            Sounds.MyInstance.PlaySound(Sounds.MyInstance.join);
        }

        // Drops the first four characters of the tag; a tag "TeamA2" leaves "A2", so the player
        // faces +x, goes to layer 8 and is sent to the object tagged "TeamA2Spawnpoint".
        string splittedTag = element.tag.Remove(0, 4);
        element.transform.localScale = splittedTag.StartsWith("A") ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);

        var targetpoint = FindObjectsOfType<GameObject>().Where(t => t.tag == "Team" + splittedTag + "Spawnpoint").FirstOrDefault();

        if (splittedTag.StartsWith("A"))
        {
            element.gameObject.layer = 8;
        }
        else
        {
            element.gameObject.layer = 9;
        }
        // If no object carries the spawn tag, targetpoint is null and this line throws, which the
        // caller in Start catches.
        element.gameObject.transform.position = targetpoint.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "SampleScene")
        {
            inGameTimer += Time.deltaTime;
            shieldOrbSpawnTimer += Time.deltaTime;
            // Once 25 seconds pass, an orb spawns as soon as none exists. While one remains, the
            // timer keeps growing, so a new orb appears the frame after the old one is gone.
            if (inGameTimer > 25f)
            {
                if (FindObjectOfType<Orb>() == null)
                {
                    Instantiate(orb, orb.transform.position, orb.transform.rotation);
                    Instantiate(orbSpawnParticles, orb.transform.position, orb.transform.rotation);
                    inGameTimer = 0;
                }
            }

            if (shieldOrbSpawnTimer > 12.5f)
            {
                if (FindObjectOfType<ShieldOrb>() == null)
                {
                    Instantiate(shieldOrb, shieldOrb.transform.position, shieldOrb.transform.rotation);
                    Instantiate(shieldOrbSpawnParticles, shieldOrb.transform.position, shieldOrb.transform.rotation);
                    shieldOrbSpawnTimer = 0;
                }
            }
        }

        if (startCountDown)
        {
            countDown -= Time.deltaTime;
            UIManager.MyInstance.UpdateCountDown(countDown);
        }

        // Runs every frame but only becomes true after StartGame has let the countdown run down.
        if (countDown <= 0)
        {
            startCountDown = false;
            countDown = 4.2f;
            // In SampleScene, the countdown is only reset. From the menu, players are unfrozen
            // except for the Z position and rotation, and the count is saved for Awake in the next
            // scene.
            if (SceneManager.GetActiveScene().name != "SampleScene")
            {
                foreach (var player in FindObjectsOfType<Player>())
                {
                    player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
                    player.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotation;
                }
                PlayerPrefs.SetInt("playercount", playercount);
                SceneManager.LoadScene("SampleScene");
            }
        }
    }
    /// <summary>
    /// Changes the amount of players which will be considered for the game.
    /// </summary>
    /// <param name="Values"></param>
    public void ChangePlayerCount(InputValue Values)
	{
		float value = Values.Get<float>();
		// Steps by two within 2 to 8: at 8, an input of 1 leaves 8, and at 4, an input of -1 gives
		// 2. Other values change nothing, but the label, platforms and event are still refreshed.
		if (value == -1 && playercount > 2)
		{
			playercount -= 2;
		}
		
		else if(value == 1 && playercount < 8)
		{
			playercount += 2;
		}
		UIManager.MyInstance.ChangePlayerCountLBL(playercount.ToString());
        UpdatePlatforms();

        //EventHandler
        PlayerChangedEvent();
    }

    public void UpdatePlatforms()
    {
        try
        {
            // Everything is hidden first, then pairs are enabled by tag: playercount 4 enables the
            // first platforms whose tags contain "A1", "B1", "A2" and "B2". A missing tag makes
            // FirstOrDefault return null; the resulting exception is caught below.
            platforms.ForEach((Platform p) => p.gameObject.SetActive(false));
            for (int i = 1; i <= playercount / 2; i++)
            {
                platforms.Where((plat) => plat.tag.Contains("A" + i.ToString())).FirstOrDefault().gameObject.SetActive(true);
                platforms.Where((plat) => plat.tag.Contains("B" + i.ToString())).FirstOrDefault().gameObject.SetActive(true);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Something went wrong with playerselection! Message: " + ex.Message);
        }
    }


    /// <summary>
    /// Freezes all players and starts the countdown
    /// </summary>
    public void StartGame()
	{
        foreach (var player in GameObject.FindObjectsOfType<Player>())
        {
            // FreezeAll holds players in place during the countdown; Update replaces these
            // constraints before loading SampleScene.
            player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }

        startCountDown = true;
    }

    public void SetPlayerSpawnPointInMenu(Player element)
    {
        SetSpawnPoint(element);
    }

    public void OnGameFinished(Player deadPlayer)
	{
        // Only the first emptied team is announced; later deaths still run the removal steps
        // below.
        if(!gameIsFinished)
        {
            //MVP
            if (deadPlayer.tag.ToLower().Contains("teama"))
            {
                counterTeamA--;
            }
            else
            {
                counterTeamB--;
            }

            // When team A is empty, only non-team-A players are compared, and the result is shown
            // as "Red"; otherwise team A players are compared and shown as "Blue". The one with
            // the highest mvpCount wins, and on a tie the first found keeps the title.
            if (counterTeamA == 0 || counterTeamB == 0)
            {

                Color winningTeamColor = new Color();
                List<Player> players = GameObject.FindObjectsOfType<Player>().ToList();
                int mvpCount = -1;
                Player winningPlayer = new Player();
                string mvpTeam = "";

                foreach (Player player in players)
                {
                    //Check which player of the winning team has the most hits
                    if (player.tag.ToLower().Contains("teama"))
                    {
                        if (counterTeamA != 0 && player.mvpCount > mvpCount)
                        {
                            mvpCount = player.mvpCount;
                            winningPlayer = player;
                        }
                    }
                    else
                    {
                        if (counterTeamA == 0 && player.mvpCount > mvpCount)
                        {
                            mvpCount = player.mvpCount;
                            winningPlayer = player;
                        }
                    }
                }

                if (counterTeamA == 0)
                {
                    winningTeamColor = Color.red;
                    mvpTeam = "Red";
                }
                else
                {
                    winningTeamColor = Color.blue;
                    mvpTeam = "Blue";
                }

                UIManager.MyInstance.ShowWinners(mvpTeam, winningPlayer.gameObject.name.Replace("(Clone)", ""), mvpCount, winningTeamColor);
                gameIsFinished = true;
            }
        }

		// Moved far off-screen and made kinematic, so physics no longer pushes the dead player.
		deadPlayer.isAlive = false;
		deadPlayer.GetComponent<Rigidbody>().isKinematic = true;
		deadPlayer.gameObject.transform.position = new Vector3(-99999, -99999, 0);
    }
}
