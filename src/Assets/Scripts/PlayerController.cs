/*
 * Moves the player across a grid in a chosen direction until something blocks it, drawing a trail,
 * and undoes a move when the player goes back the way it came. positionStack holds targets with
 * the current destination on top, inputStack the direction of each move, and pathStack the trail
 * segments. Update reads input only while the player rests on the top target; FindNextPosition
 * then pops a move or probes ahead through the Check methods to push a new one. Move walks toward
 * the target each frame, stretching or shrinking the top segment, and the tile under the player is
 * told when it is left and when it is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public Controller controller;

    public enum Controller { Keyboard, TouchScreen }

    public GameObject pathPartPrefab;

    public float movementPerSeconde;
    public Vector2 input;
    /// <summary>
    /// Targets to walk to; the top is the current destination, and the player is at rest whenever
    /// it equals transform.position.
    /// </summary>
    public Stack<Vector3> positionStack;
    /// <summary>
    /// Direction of each move, pushed and popped together with positionStack by FindNextPosition
    /// and the Check methods; its top's opposite is read as an undo.
    /// </summary>
    public Stack<Vector2> inputStack;
    /// <summary>
    /// Trail segments, one per forward move; the top one is resized as the player walks and
    /// destroyed when that move is walked back.
    /// </summary>
    public Stack<GameObject> pathStack;

    private AudioSource audioSource;

    // Touch Screen control
    private Vector2 touchBeginPosition;
    private TouchPhase previousTouchPhase;

    /// <summary>
    /// Length of one step: the offset of each probed cell and the distance the probe recursion
    /// advances.
    /// </summary>
    public float raycastPadding = 1.25f;

    private void Start()
    {
        // Overrides the inspector value, so CheckKeyboardInput runs only if something sets
        // controller back to Keyboard later.
        controller = Controller.TouchScreen;

        // Snaps to the 0.625 grid like the tiles, so tile positions pushed as targets line up with
        // the player's.
        transform.position = new Vector3(0.625f * Mathf.Round(transform.position.x / 0.625f), 0.625f * Mathf.Round(transform.position.y / 0.625f), 0);

        input = new Vector2();
        input = Vector2.zero;

        positionStack = new Stack<Vector3>();
        // The starting position sits at the bottom, so Peek has a value and Update sees the player
        // at rest on the first frame.
        positionStack.Push(transform.position);

        inputStack = new Stack<Vector2>();
        // Zero placeholder paired with the start position; since input is nonzero whenever
        // ChooseDirection calls FindNextPosition, it is never taken as the opposite of a real
        // move.
        inputStack.Push(Vector2.zero);

        pathStack = new Stack<GameObject>();
        previousTouchPhase = TouchPhase.Began;

        // First AudioSource in the scene, if any; a null result only disables the move sound.
        audioSource = FindObjectOfType<AudioSource>();
    }

    private void Update()
    {
        if (positionStack.Peek() == transform.position) //Tant qu'il n'a pas accompli son chemin ATTEND la touche !!!
        {
            ChooseDirection();
        }

        // Checked again so a move chosen this frame starts moving in the same frame.
        if (positionStack.Peek() != transform.position) //Il doit avancer jusqu'a sont objectif
        {
            Move();
            if(positionStack.Peek() == transform.position)
            {
                 TriggerEnter();
            }
        }
    }

    private void ChooseDirection()
    {
        if(controller == Controller.Keyboard)
        {
            CheckKeyboardInput();
        }
        else
        {
            CheckTouchScreenInput();
        }
        
        if (input != Vector2.zero)
        {
            // Any nonzero input either undoes the last move or probes for a new target.
            FindNextPosition(transform.position);
            // Play sound
            if (audioSource != null)
            {
                audioSource.Play();
            }
        }
        // A new target means the player is leaving its cell, so the tile there gets TriggerExit
        // before the first Move step.
        if (positionStack.Peek() != transform.position)
        {
            TriggerExit();
        }
    }

    private void CheckKeyboardInput()
    {
        bool left = Input.GetButtonUp("Left");
        bool right = Input.GetButtonUp("Right");
        bool up = Input.GetButtonUp("Up");
        bool down = Input.GetButtonUp("Down");


        // Releasing two or more directions in the same frame is ignored.
        if ((left && right) ||
            (left && up) ||
            (left && down) ||
            (right && up) ||
            (right && down) ||
            (up && down))
        {
            input = Vector2.zero;
        }

        else if (left)
        {
            input = Vector2.left;
        }

        else if (right)
        {
            input = Vector2.right;
        }

        else if (up)
        {
            input = Vector2.up;
        }

        else if (down)
        {
            input = Vector2.down;
        }

        else
        {
            input = Vector2.zero;
        }
    }

    void CheckTouchScreenInput()
    {
        // Only the first touch is read; with no touch the input is cleared each frame.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    touchBeginPosition = touch.position;
                    input = Vector2.zero;
                    previousTouchPhase = TouchPhase.Began;
                    break;

                case TouchPhase.Moved:
                    input = Vector2.zero;
                    previousTouchPhase = TouchPhase.Moved;
                    break;

                case TouchPhase.Ended:
                    // A swipe counts only if the touch moved before ending, so taps give no input;
                    // Stationary and Canceled phases leave both input and previousTouchPhase
                    // unchanged.
                    if (previousTouchPhase == TouchPhase.Moved)
                    {
                        float verticalValue = (touch.position-touchBeginPosition).y;
                        float horizontalValue = (touch.position - touchBeginPosition).x;
                        Vector2 swipeAmount = (touch.position-touchBeginPosition);
                        // Swipes shorter than 32 pixels are ignored; from (100,100) to (160,120)
                        // the delta (60,20) has length about 63, is mostly horizontal, and gives
                        // right.
                        if (swipeAmount.magnitude >= 32)
                        {
                            // Equal horizontal and vertical travel picks the vertical axis.
                            if (Mathf.Abs(verticalValue) >= Mathf.Abs(horizontalValue))
                            {
                                if (verticalValue > 0)
                                {
                                    input = Vector2.up;
                                }
                                else if (verticalValue < 0)
                                {
                                    input = Vector2.down;
                                }
                            }
                            else
                            {
                                if (horizontalValue > 0)
                                {
                                    input = Vector2.right;
                                }
                                else if (horizontalValue < 0)
                                {
                                    input = Vector2.left;
                                }
                            }
                        }
                        else
                        {
                            input = Vector2.zero;
                        }
                    }
                    else
                    {
                        input = Vector2.zero;
                    }
                    previousTouchPhase = TouchPhase.Ended;
                    break;
            }
        }
        else
        {
            input = Vector2.zero;
        }
    }

    public void FindNextPosition(Vector3 position)
    {
        // Moving opposite to the last move undoes it: popping makes the previous position the
        // target, and Move walks back over the trail.
        if (input == -inputStack.Peek())
        {
            positionStack.Pop();
            inputStack.Pop();
        }
        else
        {
            FindNewPosition(transform.position);
            // A segment is created only if the probe found a cell to move to; if the first cell is
            // blocked nothing is pushed and the player stays put.
            if (positionStack.Peek() != transform.position)
            {
                CreateNewPathPart();
            }
        }
    }

    /// <summary>
    /// Recurses one step along input while the cell ahead is free; the Check method that meets an
    /// obstacle pushes the stopping target and returns false. From (0,0) going right with Grid
    /// cells at 1.25 and 2.5 but none at 3.75, the probes pass 1.25 and 2.5, then (2.5,0) is
    /// pushed.
    /// </summary>
    private void FindNewPosition(Vector3 position)
    {
        if (input == Vector2.left && CheckLeft(position))
        {
            FindNewPosition(position + raycastPadding * Vector3.left);
        }
        else if (input == Vector2.right && CheckRight(position))
        {
            FindNewPosition(position + raycastPadding * Vector3.right);
        }
        else if (input == Vector2.up && CheckUp(position))
        {
            FindNewPosition(position + raycastPadding * Vector3.up);
        }
        else if (input == Vector2.down && CheckDown(position))
        {
            FindNewPosition(position + raycastPadding * Vector3.down);
        }
    }

    private bool CheckRight(Vector3 position)
    {
        Vector2 pos = new Vector2(position.x + raycastPadding, position.y);
        Vector2 dir = Vector2.right;

        return CheckDirection(pos, dir);
    }

    private bool CheckLeft(Vector3 position)
    {
        Vector2 pos = new Vector2(position.x - raycastPadding, position.y);
        Vector2 dir = Vector2.left;

        return CheckDirection(pos, dir);
    }

    private bool CheckUp(Vector3 position)
    {
        Vector2 pos = new Vector2(position.x, position.y + raycastPadding);
        Vector2 dir = Vector2.up;

        return CheckDirection(pos, dir);
    }

    bool CheckDown(Vector3 position)
    {
        Vector2 pos = new Vector2(position.x, position.y - raycastPadding);
        Vector2 dir = Vector2.down;

        return CheckDirection(pos, dir);
    }

    /// <summary>
    /// A zero-length raycast only tests colliders at origin. Obstacles are checked in order: no
    /// Grid cell, a Path collider, a shown jail, then a tile.
    /// </summary>
    private bool CheckDirection(Vector2 origin, Vector2 direction)
    {
        RaycastHit2D hit;
        hit = Physics2D.Raycast(origin, direction, 0, LayerMask.GetMask("Grid"));

        if (hit.collider == null)
        {
            // Stop on the cell before origin; nothing is pushed if that is where the player
            // already stands.
            Vector3 pos = new Vector3(origin.x - raycastPadding * direction.x, origin.y - raycastPadding * direction.y, 0);
            if (pos != transform.position)
            {
                inputStack.Push(input);
                positionStack.Push(pos);
            }
            return false;
        }
        return CheckPath(origin, direction);
    }

    private bool CheckPath(Vector2 origin, Vector2 direction)
    {
        RaycastHit2D hit;
        hit = Physics2D.Raycast(origin, direction, 0, LayerMask.GetMask("Path"));

        // A collider on the Path layer blocks the same way.
        if (hit.collider != null)
        {
            Vector3 pos = new Vector3(origin.x - raycastPadding * direction.x, origin.y - raycastPadding * direction.y, 0);
            if (pos != transform.position)
            {
                inputStack.Push(input);
                positionStack.Push(pos);
            }
            return false;
        }
        return CheckJail(origin, direction);
    }

    private bool CheckJail(Vector2 origin, Vector2 direction)
    {
        RaycastHit2D hit;
        hit = Physics2D.Raycast(origin, direction, 0, LayerMask.GetMask("Jail"));

        // A jail blocks only while its sprite is shown; KeyScript hides matching jails to open
        // them.
        if (hit.collider != null && hit.collider.GetComponent<SpriteRenderer>().enabled == true)
        {
            Vector3 pos = new Vector3(origin.x - raycastPadding * direction.x, origin.y - raycastPadding * direction.y, 0);
            if (pos != transform.position)
            {
                inputStack.Push(input);
                positionStack.Push(pos);
            }
            return false;
        }

        return CheckTile(origin, direction);
    }

    private bool CheckTile(Vector2 origin, Vector2 direction)
    {
        RaycastHit2D hit;
        hit = Physics2D.Raycast(origin, direction, 0, LayerMask.GetMask("Tile"));

        if (hit.collider != null)
        {
            // A passable tile becomes the target itself, so the player stops on it and the tile's
            // TriggerEnter decides what happens next.
            if (hit.collider.GetComponent<TileScript>().CanPass(GetComponent<Collider2D>()))  // Il y a un tile devant
            {
                inputStack.Push(input);
                positionStack.Push(hit.transform.position);
            }
            else
            {
                Vector3 pos = new Vector3(origin.x - raycastPadding * direction.x, origin.y - raycastPadding * direction.y, 0);
                if (pos != transform.position)
                {
                    inputStack.Push(input);
                    positionStack.Push(pos);
                }
            }
            return false;
        }
        // Nothing in the way, so FindNewPosition steps further.
        return true;
    }

    private void CreateNewPathPart()
    {

        GameObject pathPart = Instantiate(pathPartPrefab, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            // Unit axis vector from the segment's start to the target, which the Go methods
            // compare against.
            pathPart.GetComponent<PathPart>().direction = (positionStack.Peek() - transform.position).normalized;
        pathStack.Push(pathPart);
    }


    private void Move() // deplacement du touft sur une case
    {
        // Moves run along one axis, so the first differing coordinate picks the direction.
        if (positionStack.Peek().x < transform.position.x)
        {
            GoLeft();
        }
        else if (positionStack.Peek().x > transform.position.x)
        {
            GoRight();
        }
        else if (positionStack.Peek().y > transform.position.y)
        {
            GoUp();
        }
        else if (positionStack.Peek().y < transform.position.y)
        {
            GoDown();
        }
    }

    private void GoRight()
    {
        float diffx = positionStack.Peek().x - transform.position.x;

        // While a full frame step is shorter than the remaining distance, move by that step;
        // otherwise land exactly on the target.
        if (Mathf.Abs((movementPerSeconde * Time.deltaTime)) < Mathf.Abs(diffx))
        {
            transform.Translate(movementPerSeconde * Time.deltaTime, 0, 0);
            pathStack.Peek().transform.Translate(movementPerSeconde * Time.deltaTime / 2, 0, 0);

            // A segment pointing the same way is being drawn and grows; one pointing the other way
            // is being walked back and shrinks.
            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.right)
            {
                pathStack.Peek().transform.localScale += new Vector3(Mathf.Abs(movementPerSeconde * Time.deltaTime), 0, 0);
            }
            else
            {
                pathStack.Peek().transform.localScale -= new Vector3(Mathf.Abs(movementPerSeconde * Time.deltaTime), 0, 0);
            }
        }
        else
        {
            // The final step uses the exact difference so transform.position equals the target and
            // Update sees the arrival.
            transform.Translate(diffx, 0, 0);
            pathStack.Peek().transform.Translate(diffx / 2, 0, 0);

            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.right)
            {
                pathStack.Peek().transform.localScale += new Vector3(Mathf.Abs(diffx), 0, 0);
            }
            else
            {
                // Walking back has reached the segment's start, so it is removed from the trail.
                Destroy(pathStack.Pop().gameObject);
            }
        }
    }

    /// <summary>
    /// Mirror of GoRight toward negative x; diffx is negative here and is applied directly on
    /// arrival.
    /// </summary>
    private void GoLeft()
    {
        float diffx = positionStack.Peek().x - transform.position.x;

        if (Mathf.Abs((movementPerSeconde * Time.deltaTime)) < Mathf.Abs(diffx))
        {
            transform.Translate(-movementPerSeconde * Time.deltaTime, 0, 0);
            pathStack.Peek().transform.Translate(-movementPerSeconde * Time.deltaTime / 2, 0, 0);

            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.left)
            {
                pathStack.Peek().transform.localScale += new Vector3(Mathf.Abs(movementPerSeconde * Time.deltaTime), 0, 0);
            }
            else
            {
                pathStack.Peek().transform.localScale -= new Vector3(Mathf.Abs(movementPerSeconde * Time.deltaTime), 0, 0);
            }
        }
        else
        {
            transform.Translate(diffx, 0, 0);
            pathStack.Peek().transform.Translate(diffx / 2, 0, 0);

            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.left)
            {
                pathStack.Peek().transform.localScale += new Vector3(Mathf.Abs(diffx), 0, 0);
            }
            else
            {
                Destroy(pathStack.Pop().gameObject);
            }
        }
    }

    /// <summary>
    /// Same scheme as GoRight on the y axis.
    /// </summary>
    private void GoUp()
    {
        float diffy = positionStack.Peek().y - transform.position.y;

        if (Mathf.Abs((movementPerSeconde * Time.deltaTime)) < Mathf.Abs(diffy))
        {
            transform.Translate(0, movementPerSeconde * Time.deltaTime, 0);
            pathStack.Peek().transform.Translate(0, movementPerSeconde * Time.deltaTime / 2, 0);

            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.up)
            {
                pathStack.Peek().transform.localScale += new Vector3(0, Mathf.Abs(movementPerSeconde * Time.deltaTime), 0);
            }
            else
            {
                pathStack.Peek().transform.localScale -= new Vector3(0, Mathf.Abs(movementPerSeconde * Time.deltaTime), 0);
            }
        }
        else
        {
            transform.Translate(0, diffy, 0);
            pathStack.Peek().transform.Translate(0, diffy / 2, 0);

            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.up)
            {
                pathStack.Peek().transform.localScale += new Vector3(0, Mathf.Abs(diffy), 0);
            }
            else
            {
                Destroy(pathStack.Pop().gameObject);
            }
        }
    }

    /// <summary>
    /// Same scheme on the y axis moving down; diffy is negative.
    /// </summary>
    private void GoDown()
    {
        float diffy = positionStack.Peek().y - transform.position.y;

        if (Mathf.Abs((movementPerSeconde * Time.deltaTime)) < Mathf.Abs(diffy))
        {
            transform.Translate(0, -movementPerSeconde * Time.deltaTime, 0);
            pathStack.Peek().transform.Translate(0, -movementPerSeconde * Time.deltaTime / 2, 0);

            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.down)
            {
                pathStack.Peek().transform.localScale += new Vector3(0, Mathf.Abs(movementPerSeconde * Time.deltaTime), 0);
            }
            else
            {
                pathStack.Peek().transform.localScale -= new Vector3(0, Mathf.Abs(movementPerSeconde * Time.deltaTime), 0);
            }
        }
        else
        {
            transform.Translate(0, diffy, 0);
            pathStack.Peek().transform.Translate(0, diffy / 2, 0);

            if (pathStack.Peek().GetComponent<PathPart>().direction == Vector2.down)
            {
                pathStack.Peek().transform.localScale += new Vector3(0, Mathf.Abs(diffy), 0);
            }
            else
            {
                Destroy(pathStack.Pop().gameObject);
            }
        }
    }
    /// <summary>
    /// Continues from the current cell with the current input, for tiles that keep the player
    /// moving; a new target also triggers the current tile's TriggerExit.
    /// </summary>
    public void GoHead()
    {
        FindNextPosition(transform.position);
        if (positionStack.Peek() != transform.position)
        {
            TriggerExit();
        }
    }

    public void GoBack()
    {
        // Setting input opposite to the last move makes FindNextPosition pop it, undoing one move.
        input = -inputStack.Peek();
        FindNextPosition(transform.position);
        if (positionStack.Peek() != transform.position)
        {
            TriggerExit();
        }
    }

    public void TeleportHead(Vector3 position)
    {
        // Jumps without animation and pushes only onto positionStack; inputStack and pathStack are
        // left as they are.
        transform.position = position;
        positionStack.Push(position);
    }

    public void TeleportBack()
    {
        // Drops the top target and jumps to the one below it.
        positionStack.Pop();
        transform.position = positionStack.Peek();
    }

    public void TriggerExit()
    {

        RaycastHit2D hit;
        // A zero-length raycast at the player's position finds the Tile-layer collider under it,
        // if any.
        hit = Physics2D.Raycast(transform.position, Vector2.zero, 0, LayerMask.GetMask("Tile"));
        if (hit.collider != null)
        {
            hit.collider.GetComponent<TileScript>().TriggerExit(GetComponent<Collider2D>());
        }
    }

    public void TriggerEnter()
    {
        RaycastHit2D hit;
        hit = Physics2D.Raycast(transform.position, Vector2.zero, 0, LayerMask.GetMask("Tile"));
        if (hit.collider != null)
        {
            hit.collider.GetComponent<TileScript>().TriggerEnter(GetComponent<Collider2D>());
        }
    }
}
