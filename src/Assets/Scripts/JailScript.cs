/*
 * Jail tile that only snaps itself to the grid; the blocking check lives in
 * PlayerController.CheckJail.
 */
using UnityEngine;

public class JailScript : MonoBehaviour
{
    private void Start()
    {
        transform.position = new Vector3(0.625f * Mathf.Round(transform.position.x / 0.625f), 0.625f * Mathf.Round(transform.position.y / 0.625f), 0);
        transform.eulerAngles = new Vector3(0, 0, 90 * Mathf.Round(transform.eulerAngles.z / 90));
    }
}
