/*
 * Runs the main menu. It shows the stored last score and high score, swaps between the menu and
 * instruction panels, and starts play by fading the camera to grey before loading scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameStats gameStats;
    public CamColour camColour;
    public ColourChange colourChange;
    public float transitionTime = .5f;
    public GameObject instructions;
    public GameObject menu;
    public Text scoreText;
    public Text highScoreText;
    void Start()
    {
        scoreText.text = "Last score: " + gameStats.GetVal("score").ToString();
        highScoreText.text = "Highscore: " + gameStats.GetVal("highScore").ToString();
    }
    public void Play()
    {
        // Setting playing stops ColourChange from picking new colours, so the grey target survives
        // the transitionTime delay before Invoke loads the scene.
        colourChange.playing = true;
        camColour.lerpSpeed = 0.05f;
        camColour.Grey();
        Invoke("LoadPlayScene", transitionTime);
    }
    private void LoadPlayScene()
    {
        SceneManager.LoadScene(1);
    }
    public void ShowInstructions()
    {
        instructions.SetActive(true);
        menu.SetActive(false);
    }
    public void HideInstructions()
    {
        instructions.SetActive(false);
        menu.SetActive(true);
    }
}
