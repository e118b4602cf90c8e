/*
 * Splash screen that fades in from black, holds, then fades back to black and loads LoadingScene.
 * alpha starts at 1 and moves 0.5 per second, so each fade takes two seconds. When alpha reaches 0
 * and time has passed 10, the direction flips to fade out. When alpha returns to 1, the next scene
 * loads, roughly 12 seconds in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScene : MonoBehaviour
{
    public float time;
    public Texture2D FadeTexture;
    float fadeSpeed = 0.5f;
    int drawDepth = -1000;
    float fadeDir = -1;
    float alpha = 1;
    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        alpha = 1;
        fadeIn();
    }
    void OnGUI()
    {
        // OnGUI runs for several events a frame; time and fade advance on the repaint alone.
        if (Event.current.type != EventType.Repaint)
        {
            return;
        }

        time += Time.deltaTime;
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            GUI.skin = null;

            Color thisColor = new Color(0, 0, 0, alpha);

            GUI.color = thisColor;
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
            // Exact equality works because Clamp01 pins alpha to exactly 0 or 1 at the ends.
            if (alpha == 0&&time>10)
            {
                fadeOut();
            
            }
            // Cannot fire on the first repaint, because alpha has already been lowered below 1 a
            // few lines above.
            if (alpha == 1)
            {

                fadeDir = -1;


                time = 0;
                SceneManager.LoadScene("LoadingScene");


        }
    }

    void fadeIn()
    {
        fadeDir = -1;
    }
    void fadeOut()
    {
        fadeDir = 1;
    }

}
