/*
 * Tags path segment objects and carries one public direction vector.
 */
using UnityEngine;

public class PathPart : MonoBehaviour
{
    public Vector2 direction;
}
