/*
 * On screens narrower than aspectRatio, resizes the orthographic camera so its half-width stays
 * cameraWidth world units, keeps the top edge in place, and fits any BoxCollider2D to the new
 * view.
 */
using UnityEngine;

public class CameraResizer : MonoBehaviour
{
    #region Public variables

    public float aspectRatio = 16f / 9f;
    public float cameraWidth = 40;

    #endregion Public variables

    private void Start()
    {
        if ((float)Screen.width / Screen.height < aspectRatio)
        {
            // Example: at 1024x768 with orthographicSize 22.5, the new size is 30 and size is
            // -7.5, so moving down 7.5 keeps the top edge at +22.5.
            var size = GetComponent<Camera>().orthographicSize - cameraWidth * Screen.height / Screen.width;
            GetComponent<Camera>().orthographicSize -= size;
            transform.Translate(0, size, 0);
            if (GetComponent<BoxCollider2D>() != null)
            {
                var newCameraWidth = 2f * GetComponent<Camera>().orthographicSize * ((float)Screen.width / Screen.height);
                var newCameraHeight = 2f * GetComponent<Camera>().orthographicSize;
                GetComponent<BoxCollider2D>().size = new Vector2(newCameraWidth, newCameraHeight);
            }
        }
    }
}
