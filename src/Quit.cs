/*
 * Quits the application when the quit key is pressed twice within timeWindow seconds; the first
 * press fires a confirmation hint.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    [SerializeField]
    private KeyCode quitButton;
    [SerializeField]
    private float timeWindow = 3;
    [SerializeField]
    private string confirmHint = "Press escape again to quit";
    [SerializeField]
    private ScriptEventString confirmPrompt;
    
    private float lastPressedTime;
    private void Start()
    {
        // Puts the last press far enough back that a press at time 0 cannot count as the second
        // one: -6 + 3 is below 0.
        lastPressedTime = -timeWindow * 2;
    }

    void Update()
    {
        if (Input.GetKeyDown(quitButton))
        {
            if (lastPressedTime + timeWindow > Time.timeSinceLevelLoad)
            {
                Debug.Log("quitting");
                Application.Quit();
            }
            else
            {
                lastPressedTime = Time.timeSinceLevelLoad;
                confirmPrompt.Fire(confirmHint);
            }
        }
    }
}
