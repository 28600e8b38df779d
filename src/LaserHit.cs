/*
 * A laser trigger under a shooting player reacts to each collider it enters. Platform and death
 * colliders are ignored. An enemy team's shield records its Platform into the shooter's
 * platformsAlreadyHit at the current trigger count. An enemy player, reached through its own or a
 * parent Player component, has its platform raised and credits the shooter's MVP count. Up to four
 * such hits can count per laser.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaserHit : MonoBehaviour
{
	string myPlayer = "";
	Player playerWhoShotLaser;
	private int hitCount = 0;
	/// <summary>
	/// Both arrays always receive the same Player at the same slot, and hitCount is the next free
	/// slot.
	/// </summary>
	private Player[] fourPlayersMax = new Player[4];
	private Player[] playersAlreadyHit = new Player[4];
	private int triggerCount;

	private void Awake()
	{
		myPlayer = GetComponentInParent<Player>().tag; 
		playerWhoShotLaser = GetComponentInParent<Player>();
	}

	void Start()
    {
    }

    void Update()
    {
	}

	private void OnTriggerEnter(Collider col)
	{
		// Counts every trigger entry, ignored ones included, and serves as the index into
		// platformsAlreadyHit.
		triggerCount++;
		if (!col.tag.ToLower().Contains("platform")
         && !col.tag.ToLower().Contains("death")
		 && hitCount < 4)
		{
			if (col.tag.ToLower().StartsWith("shield"))
			{
				// Only a shield of the opposing team is recorded; an own-team shield does nothing.
				if(myPlayer.ToLower().Contains("teama") && col.tag == "ShieldTeamB")
				{
					playerWhoShotLaser.platformsAlreadyHit[triggerCount] = col.GetComponentInParent<Platform>();
				}	
				else if (myPlayer.ToLower().Contains("teamb") && col.tag == "ShieldTeamA")
				{
					playerWhoShotLaser.platformsAlreadyHit[triggerCount] = col.GetComponentInParent<Platform>();
				}
			}
			else
			if (myPlayer.ToLower().Contains("teama"))
			{
				if (col.tag.ToLower().Contains("teamb"))
				{
					if(col.GetComponent<Player>() != null)
					{
						fourPlayersMax[hitCount] = col.GetComponent<Player>();
						playersAlreadyHit[hitCount] = col.GetComponent<Player>();
						// Counts stored slots whose tag matches the new entry. A first hit on
						// player X gives 1, so it is credited and hitCount moves to 1. If X enters
						// again, slot 1 also holds X, so the count is 2, nothing is credited, and
						// the loop below clears slot 1.
						int count = 0;
						for (int i = 0; i < 4; i++)
						{
							if (fourPlayersMax[i] != null && playersAlreadyHit[i] != null)
							{
								if (fourPlayersMax[hitCount].tag == playersAlreadyHit[i].tag)
								{
									count++;
								}
							}
						}
						if (count == 1)
						{
							col.GetComponent<Player>().MoveMyPlatformUp();
							// The credit goes to the object found by the shooter's tag, not
							// directly to playerWhoShotLaser.
							GameObject.FindGameObjectWithTag(myPlayer).GetComponent<Player>().UpdateMyMvpCount(1);
							hitCount++;
						}
						else
						{
							for (int i = hitCount; i < count; i++)
							{
								fourPlayersMax[i] = null;
								playersAlreadyHit[i] = null;
							} 
						}
					}
					else
                    {
						// Used when the collider belongs to a child of the player, such as a body
						// part.
						fourPlayersMax[hitCount] = col.GetComponentInParent<Player>();
						playersAlreadyHit[hitCount] = col.GetComponentInParent<Player>();
						int count = 0;
						for (int i = 0; i < 4; i++)
						{
							if (fourPlayersMax[i] != null && playersAlreadyHit[i] != null)
							{ 
								if (fourPlayersMax[hitCount].tag == playersAlreadyHit[i].tag)
								{
									count++;
								}
							}
						}
						if (count == 1)
						{
							col.GetComponentInParent<Player>().MoveMyPlatformUp();
							GameObject.FindGameObjectWithTag(myPlayer).GetComponent<Player>().UpdateMyMvpCount(1);
							hitCount++;
						}
						else
						{
							for (int i = hitCount; i < count; i++)
							{
								fourPlayersMax[i] = null;
								playersAlreadyHit[i] = null;
							} 
						}
					}
				}
			}
			else
			{
				// Reached by any shooter whose tag lacks "teama"; it mirrors the team A branch
				// with the teams swapped.
				if (col.tag.ToLower().Contains("teama")
						&& !col.tag.ToLower().Contains("platform"))
				{
					if (col.GetComponent<Player>() != null)
					{
						fourPlayersMax[hitCount] = col.GetComponent<Player>();
						playersAlreadyHit[hitCount] = col.GetComponent<Player>();
						int count = 0;
						for (int i = 0; i < 4; i++)
						{
							if (fourPlayersMax[i] != null && playersAlreadyHit[i] != null)
							{
								if (fourPlayersMax[hitCount].tag == playersAlreadyHit[i].tag)
								{
									count++;
								}
							}
						}
						if (count == 1)
						{
							col.GetComponent<Player>().MoveMyPlatformUp();
							GameObject.FindGameObjectWithTag(myPlayer).GetComponent<Player>().UpdateMyMvpCount(1);
							hitCount++;
						}
						else
						{
							for (int i = hitCount; i < count; i++)
							{
								fourPlayersMax[i] = null;
								playersAlreadyHit[i] = null;
							}
						}
					}
					else
					{
						fourPlayersMax[hitCount] = col.GetComponentInParent<Player>();
						playersAlreadyHit[hitCount] = col.GetComponentInParent<Player>();
						int count = 0;
						for (int i = 0; i < 4; i++)
						{
							if (fourPlayersMax[i] != null && playersAlreadyHit[i] != null)
							{
								if (fourPlayersMax[hitCount].tag == playersAlreadyHit[i].tag)
								{
									count++;
								}
							}
						}
						if (count == 1)
						{
							col.GetComponentInParent<Player>().MoveMyPlatformUp();
							GameObject.FindGameObjectWithTag(myPlayer).GetComponent<Player>().UpdateMyMvpCount(1);
							hitCount++;
						}
						else
						{
							for (int i = hitCount; i < count; i++)
							{
								fourPlayersMax[i] = null;
								playersAlreadyHit[i] = null;
							}
						}
					}
				}
			}
		}
	}

}
