/*
 * Key tile, always passable: landing on it hides it and every JailTile of the same sprite color,
 * which PlayerController then stops treating as walls, and, like the arrow, keeps the player
 * sliding along its arrival axis.
 */
using UnityEngine;

public class KeyScript : MonoBehaviour, TileScript
{
    /// <summary>
    /// Move that brought the player onto the key, read again in TriggerExit.
    /// </summary>
    private Vector2 direction;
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
        GameObject[] jails = GameObject.FindGameObjectsWithTag("JailTile");
        foreach (GameObject jail in jails)
        {
            // Keys and jails are paired by exact sprite color.
            if (jail.GetComponent<SpriteRenderer>().color == GetComponent<SpriteRenderer>().color)
            {
                jail.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        GetComponent<SpriteRenderer>().enabled = false;
        direction = col.GetComponent<PlayerController>().inputStack.Peek();
        Vector2 input = col.GetComponent<PlayerController>().input;
        if (input == direction || input == -direction)
        {
            col.GetComponent<PlayerController>().GoHead();
        }
    }

    public void TriggerExit(Collider2D col)
    {
        // Only leaving opposite to the arrival move, as when that move is undone, shows the key
        // and its jails again; sliding on past the key leaves them hidden.
        if (col.GetComponent<PlayerController>().input == -direction)
        {
            GameObject[] jails = GameObject.FindGameObjectsWithTag("JailTile");
            foreach (GameObject jail in jails)
            {
                if (jail.GetComponent<SpriteRenderer>().color == GetComponent<SpriteRenderer>().color)
                {
                    jail.GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
