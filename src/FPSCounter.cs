/*
 * Counts the frames rendered in each second and draws the last full second's count as bold white
 * text near the top of the screen.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    private int accumulator = 0;
    private int counter = 0;
    private float timer = 0;

    private GUIStyle style = new GUIStyle();

    void Start()
    {
        style.normal.textColor = Color.white;
        style.fontSize = 16;
        style.fontStyle = FontStyle.Bold;
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(1200.0f, 10.0f, 100.0f, 34.0f), "FPS: " + counter, style);
    }

    private void Update()
    {
        accumulator++;
        timer += Time.deltaTime;

        // Resetting to zero drops any overshoot, so a second ending at 1.02 s starts the next
        // count from 0, not 0.02.
        if (timer >= 1.0f)
        {
            timer = 0f;
            counter = accumulator;
            accumulator = 0;
        }
    }
}
