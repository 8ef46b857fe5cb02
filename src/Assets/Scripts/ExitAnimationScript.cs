/*
 * Adds each frame's deltaTime to a running total in Update, and once the total reaches
 * animationLength seconds, loads the scene named in levelName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitAnimationScript : MonoBehaviour
{
    public string levelName;
    public float animationLength = 1f;

    private float time;

    private void Update()
    {
        time += Time.deltaTime;
        if (time >= animationLength)
        {
            SceneManager.LoadScene(levelName);
        }
    }
}
