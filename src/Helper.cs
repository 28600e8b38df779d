/*
 * Drives a PlayerInputManager during joining: each frame it selects the next joining prefab from
 * GameManager.playerIndex. It also keeps joining open only while fewer players have joined than
 * GameManager.playercount allows. It subscribes to GameManager's player-count event in Start, so
 * the GameManager's Awake must already have set MyInstance.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Helper : MonoBehaviour
{
    internal PlayerInputManager inputManager;
    // Start is called before the first frame update
    void Start()
    {
        inputManager = GetComponent<PlayerInputManager>();
        inputManager.EnableJoining();
        GameManager.MyInstance.PlayerCountChangedEventHandler += MyInstance_PlayerCountChangedEventHandler;
    }

    private void MyInstance_PlayerCountChangedEventHandler(object sender, System.EventArgs e)
    {
        // Closes joining when no slot is left: with playercount 4 and 4 joined, 4 < 5 disables it;
        // with 3 joined, 4 < 4 is false, so joining reopens.
        if(GameManager.MyInstance.playercount < GameManager.MyInstance.playersInGame + 1)
        {
            inputManager.DisableJoining();
        }
        else
        {
            inputManager.EnableJoining();
        }
    }



    // Update is called once per frame
    void Update()
    {
        // Indexes 0 to 7 map to the eight prefabs; any other value leaves the current prefab
        // unchanged.
        switch (GameManager.MyInstance.playerIndex)
        {
            case 0:
                inputManager.playerPrefab = GameManager.MyInstance.playerOne;
                break;
            case 1:
                inputManager.playerPrefab = GameManager.MyInstance.playerTwo;
                break;
            case 2:
                inputManager.playerPrefab = GameManager.MyInstance.playerThree;
                break;
            case 3:
                inputManager.playerPrefab = GameManager.MyInstance.playerFour;
                break;
            case 4:
                inputManager.playerPrefab = GameManager.MyInstance.playerFive;
                break;
            case 5:
                inputManager.playerPrefab = GameManager.MyInstance.playerSix;
                break;
            case 6:
                inputManager.playerPrefab = GameManager.MyInstance.playerSeven;
                break;
            case 7:
                inputManager.playerPrefab = GameManager.MyInstance.playerEight;
                break;
        }
    }

    private void OnPlayerJoined()
    {
        GameManager.MyInstance.playersInGame++;

        // Stops joining once the joined count reaches the selected player count.
        if(GameManager.MyInstance.playercount == GameManager.MyInstance.playersInGame)
        {
            inputManager.DisableJoining();
        }
    }
}
