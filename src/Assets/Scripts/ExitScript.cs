/*
 * Exit tile, always passable: on entry it shows an exit animation on the scene's canvas, passes
 * the level to DataManager.SetCompletion, and sets the animation's levelName to the scene that
 * comes next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitScript : MonoBehaviour, TileScript
{

    public GameObject exitAnimationPrefab;

    private void Start()
    {
        transform.position = new Vector3(0.625f * Mathf.Round(transform.position.x / 0.625f), 0.625f * Mathf.Round(transform.position.y / 0.625f), 0);
        transform.eulerAngles = new Vector3(0, 0, 90 * Mathf.Round(transform.eulerAngles.z / 90));
    }

    public bool CanPass(Collider2D col)
    {
        return true;
    }

    public void TriggerEnter(Collider2D col)
    {
        GameObject exitAnimation = Instantiate(exitAnimationPrefab);
        GameObject canvas = FindObjectOfType<Canvas>().gameObject;

        // Reparented under the first Canvas found, then given unit scale, centered and sized 1080
        // by 1080.
        exitAnimation.transform.SetParent(canvas.transform);

        exitAnimation.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        exitAnimation.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        exitAnimation.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1080);

        DataManager dataManager = new DataManager();
        // Scene names are read as mode-number; a name without a '-' and an integer after it throws
        // here.
        string mode = SceneManager.GetActiveScene().name.Split('-')[0];
        int levelNumber = int.Parse(SceneManager.GetActiveScene().name.Split('-')[1]);
        int levelCount = dataManager.GetLevelCount(mode);
        dataManager.SetCompletion(mode, levelNumber);
        // With three tutorial levels, "tutorial-2" leads to "tutorial-3" and "tutorial-3" to
        // "rate"; any other mode on its last level goes to "menu".
        if(levelCount > levelNumber)
        {
            exitAnimation.GetComponent<ExitAnimationScript>().levelName = mode + "-" + (levelNumber + 1);
        }
        else if ("tutorial".Equals(mode))
        {
            exitAnimation.GetComponent<ExitAnimationScript>().levelName = "rate";
        }
        else
        {
            exitAnimation.GetComponent<ExitAnimationScript>().levelName = "menu";
        }
    }

    public void TriggerExit(Collider2D col)
    {
    }
}
