/*
 * Arrow tile that snaps to the grid, admits the player only from the side its rotation selects,
 * and keeps an arriving player sliding along the same axis.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour, TileScript
{

    private void Start()
    {
        // Rounds to the nearest multiple of 0.625 and the nearest quarter turn; x = 1.0 gives 1.0
        // / 0.625 = 1.6, rounded to 2, so x becomes 1.25.
        transform.position = new Vector3(0.625f * Mathf.Round(transform.position.x / 0.625f), 0.625f * Mathf.Round(transform.position.y / 0.625f), 0);
        transform.eulerAngles = new Vector3(0, 0, 90 * Mathf.Round(transform.eulerAngles.z / 90));
    }

    public bool CanPass(Collider2D col)
    {
        Vector3 pos = col.transform.position;
        // Rotation 0 admits a player to the left, 90 one below, 180 one to the right, 270 one
        // above; any other angle blocks.
        if (Mathf.Round(transform.rotation.eulerAngles.z) == 0)
        {
            if (pos.x < transform.position.x)
            {
                return true;
            }
            return false;
        }
        else if (Mathf.Round(transform.rotation.eulerAngles.z) == 90)
        {
            if (pos.y < transform.position.y)
            {
                return true;
            }
            return false;
        }
        else if (Mathf.Round(transform.rotation.eulerAngles.z )== 180)
        {
            if (pos.x > transform.position.x)
            {
                return true;
            }
            return false;
        }
        else if (Mathf.Round(transform.rotation.eulerAngles.z )==270)
        {
            if (pos.y > transform.position.y)
            {
                return true;
            }
            return false;
        }
        return false;

    }

    public void TriggerEnter(Collider2D col)
    {
        Vector2 dir = col.GetComponent<PlayerController>().inputStack.Peek();
        Vector2 input = col.GetComponent<PlayerController>().input;
        // The top of inputStack is the move that reached this cell; input on that same axis,
        // forward or back, makes GoHead continue it.
        if (input == dir || input == -dir)
        {
            col.GetComponent<PlayerController>().GoHead();
        }
    }

    public void TriggerExit(Collider2D col)
    {
    }
}
