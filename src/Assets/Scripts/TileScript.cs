/*
 * Declares a pass check and enter and exit trigger hooks, each given a Collider2D.
 */
using UnityEngine;

public interface TileScript
{
    bool CanPass(Collider2D col);

    void TriggerEnter(Collider2D col);

    void TriggerExit(Collider2D col);
}
