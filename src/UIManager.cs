/*
 * Scene singleton that writes the player count, winner, play-again and countdown labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    private static UIManager myInstance;
    public Text playerCountLBL;
    public Text winners;
    public Text countDown;
    public Text playAgain;
    public static UIManager MyInstance { get => myInstance; set => myInstance = value; }

    public void ChangePlayerCountLBL(string value)
    {
        playerCountLBL.text = value;
    }
    private void Awake()
    {
        MyInstance = this;
    }

    public void ShowWinners(string team, string mvp, int mvpHits, Color color)
    {
        winners.color = color;
        // A non-empty winners text is what lets PlayerSelection leave the finished game for the
        // Menu.
        winners.text = "Team " + team + " won! " + '\n' + mvp + " (" + mvpHits +" hits) is MVP!";
        playAgain.text = "Play again (press Start)";
    }

    public void UpdateCountDown(float countDown)
    {
        // Shows the rounded value minus 1, so 3.4 shows 2; at 1.5 or below, START replaces it.
        this.countDown.text = (Mathf.Round(countDown) - 1).ToString();

        if (countDown <= 1.5f)
        {
            this.countDown.text = "START";
        }
    }
}
