using UnityEngine;
using UnityEngine.SceneManagement;

public class Transition : MonoBehaviour
{
    private float i;
    // Start is called before the first frame update
    void Start()
    {
        this.i = 0;
    }

    void TransitionToGame()
    {
        SceneManager.LoadScene(2);
    }
    
    // Update is called once per frame
    void Update()
    {
        // Loads scene 2 on the "Hit" button or after more than 3 seconds. The timer is added after
        // this check.
        if (Input.GetButtonDown("Hit") || this.i > 3)
        {
            this.i = 0;
            TransitionToGame();
        }
        this.i += Time.deltaTime;
    }
}
