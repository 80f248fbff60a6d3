/*
 * Switches the HUD between idle and playing. StopGame, also run by OnInit, shows the start button
 * and hides the skill UI and fire hint, and StartGame does the reverse. UpdateGame writes level
 * and score as text, and AddPower hides the hint while its argument is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    public Text levelText;
    public Text scoreText;
    public GameObject startButton;
    public GameObject skillUI;
    // The "hold to fire" hint.
    public GameObject holdTip;

    public void OnInit(GameControl control)
    {
        StopGame();
    }

    public void UpdateGame(int level, int score)
    {
        levelText.text = level.ToString();
        scoreText.text = score.ToString();
    }

    public void StartGame()
    {
        startButton.SetActive(false);
        skillUI.SetActive(true);
        holdTip.SetActive(true);
    }

    public void StopGame()
    {
        startButton.SetActive(true);
        skillUI.SetActive(false);
        holdTip.SetActive(false);
    }

    public void AddPower(bool isAdd)
    {
        holdTip.SetActive(!isAdd);
    }
}
