/*
 * Gives each newly spawned player a team, keeps the player across scene loads and grants menu
 * controls to the first player. Start increments GameManager's playerIndex: even indices join team
 * B and odd ones team A. The tag is built from that team's incremented counter and copied to the
 * head and body colliders. Only the player that was the sole Player at Start can change the player
 * count. Any player can start the game from the Menu or, once winners are shown, return to it.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class PlayerSelection : MonoBehaviour
{

    private bool AmPlayerOne;
    private Text playerCountLBL;

    private int myPlayerIndex;
    List<Platform> platforms;
    // Start is called before the first frame update
    void Start()
    {
        GameManager.MyInstance.playerIndex++;

        if (FindObjectsOfType<Player>().Count() == 1)
        {
            AmPlayerOne = true;
        }

        myPlayerIndex = GameManager.MyInstance.playerIndex;

        if (myPlayerIndex % 2 == 0)
        {
            GameManager.MyInstance.counterTeamB++;
            gameObject.tag = "TeamB" + GameManager.MyInstance.counterTeamB;
            GetComponent<Player>().SetColliderTags();
        }
        else
        {
            GameManager.MyInstance.counterTeamA++;
            gameObject.tag = "TeamA" + GameManager.MyInstance.counterTeamA;
            GetComponent<Player>().SetColliderTags();
        }

        DontDestroyOnLoad(this);

        GameManager.MyInstance.SetPlayerSpawnPointInMenu(GetComponent<Player>());
    }


    private void OnAddRemove(InputValue Values)
    {
        if (AmPlayerOne == true)
        {
            if (SceneManager.GetActiveScene().name == "Menu")
            {
                if (Values.Get<float>() < 0)
                {
                    // Removing a player is refused when playercount minus 2 is below
                    // playersInGame: with 4 and 3, 2 < 3 blocks it.
                    if ((GameManager.MyInstance.playercount - 2) < GameManager.MyInstance.playersInGame)
                    {
                        return;
                    }
                    else
                    {
                        GameManager.MyInstance.ChangePlayerCount(Values);
                    }
                }
                else
                {
                    GameManager.MyInstance.ChangePlayerCount(Values);
                }
            }
        }
    }

    private void UpdatePlatformsCount()
    {
        GameManager.MyInstance.UpdatePlatforms();
    }

    private void OnStartGame()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            GameManager.MyInstance.StartGame();
        }
        else
        {
            // UIManager.ShowWinners fills the winners text. Only after that are all players
            // destroyed, since they survive scene loads, and the Menu reloaded.
            if (UIManager.MyInstance.winners.text != "")
            {
                foreach (var player in FindObjectsOfType<Player>())
                {
                    Destroy(player.gameObject);
                }

                SceneManager.LoadScene("Menu");
            }
        }
    }
}
