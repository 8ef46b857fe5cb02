// Unity's part, no more: fills a scene from a text map as its Unity scene would hold it, and swipes.
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 1f / 60;

    // One character a cell, row r and column c at (1.25 c, -1.25 r): '.' floor, 'P' the player, '>' '^' '<' 'v' arrows,
    // 'K' 'J' a key and a jail of one colour, 'k' 'j' of another, 'E' the exit, a space no floor.
    public static PlayerController Build(string sceneName, string map, bool first)
    {
        SceneManager.LoadScene(sceneName);
        PlayerController player = null;
        var rows = map.Replace("\r", "").Split('\n');
        for (var row = 0; row < rows.Length; row++)
        {
            for (var column = 0; column < rows[row].Length; column++)
            {
                var cell = rows[row][column];
                var position = new Vector3(1.25f * column, -1.25f * row, 0);
                if (cell == ' ')
                {
                    continue;
                }
                Box(position, "Grid");
                if (cell == 'P')
                {
                    player = Box(position, "Default").AddComponent<PlayerController>();
                    // a frame's step (22/60) fits no slide of fewer than 22 cells a whole number of times: when it does,
                    // the slide's last step is a full one, not the exact rest, and an undone path part stays
                    player.movementPerSeconde = 22;
                    player.pathPartPrefab = Prefab(Box(position, "Path"));
                    player.pathPartPrefab.transform.localScale = new Vector3(0.2f, 0.2f, 1);
                    player.pathPartPrefab.AddComponent<PathPart>();
                }
                else if (">^<v".Contains(cell))
                {
                    Box(position, "Tile").AddComponent<ArrowScript>().transform.eulerAngles = new Vector3(0, 0, 90 * ">^<v".IndexOf(cell));
                }
                else if (cell == 'K' || cell == 'k')
                {
                    Box(position, "Tile").AddComponent<KeyScript>().gameObject.AddComponent<SpriteRenderer>().color = Colour(cell);
                }
                else if (cell == 'J' || cell == 'j')
                {
                    var jail = Box(position, "Jail");
                    jail.tag = "JailTile";
                    jail.AddComponent<JailScript>();
                    jail.AddComponent<SpriteRenderer>().color = Colour(cell);
                }
                else if (cell == 'E')
                {
                    var animation = Prefab(new GameObject());
                    animation.AddComponent<RectTransform>();
                    animation.AddComponent<ExitAnimationScript>();
                    Box(position, "Tile").AddComponent<ExitScript>().exitAnimationPrefab = animation;
                }
            }
        }
        new GameObject().AddComponent<Canvas>();
        var camera = new GameObject();
        camera.AddComponent<Camera>().orthographicSize = 22.5f;
        camera.AddComponent<BoxCollider2D>();
        camera.AddComponent<CameraResizer>();
        if (first)
        {
            var leaderboardButton = new GameObject().AddComponent<Button>();
            leaderboardButton.interactable = false;
            var services = new GameObject();
            services.AddComponent<GPGInitializer>().leaderboardButton = leaderboardButton;
            var notification = services.AddComponent<NotificationSender>();
            notification.day = DayOfWeek.Saturday;
            notification.hour = 18;
            notification.title = "New paths";
            notification.defaulText = "A week has gone by: come and draw new paths!";
            notification.frenchText = "Une semaine a passé : viens tracer de nouveaux chemins !";
            notification.color = new Color(1, 0.8f, 0);
            notification.icon = NotificationIcon.Bell;
            var advertisement = services.AddComponent<AdvertisementManager>();
            advertisement.active = true;
            advertisement.advertisementPeriodInSecond = 300;
        }
        return player;
    }

    // A swipe of that many pixels: touch Began, Moved and Ended, a frame each.
    public static void Swipe(Vector2 direction, float pixels = 100)
    {
        foreach (var (phase, part) in new[] { (TouchPhase.Began, 0f), (TouchPhase.Moved, 0.5f), (TouchPhase.Ended, 1f) })
        {
            var position = new Vector2(540 + direction.x * pixels * part, 960 + direction.y * pixels * part);
            Input.touches = new[] { new Touch { phase = phase, position = position } };
            Engine.Frame(FrameTime);
        }
    }

    public static void Rest(PlayerController player)
    {
        for (var frame = 0; frame < 1000 && player.positionStack.Peek() != player.transform.position; frame++)
        {
            Engine.Frame(FrameTime);
        }
    }

    public static (int column, int row) Cell(PlayerController player)
    {
        return ((int)Math.Round(player.transform.position.x / 1.25f), (int)Math.Round(-player.transform.position.y / 1.25f));
    }

    public static int ClosedJails()
    {
        return GameObject.FindGameObjectsWithTag("JailTile").Count(jail => jail.GetComponent<SpriteRenderer>().enabled);
    }

    private static GameObject Box(Vector3 position, string layer)
    {
        var gameObject = new GameObject { layer = LayerMask.NameToLayer(layer) };
        gameObject.transform.position = position;
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.25f, 1.25f);
        return gameObject;
    }

    // A prefab is a template, not in the scene.
    private static GameObject Prefab(GameObject gameObject)
    {
        Engine.scene.Remove(gameObject);
        return gameObject;
    }

    private static Color Colour(char cell)
    {
        return char.IsUpper(cell) ? new Color(1, 0.8f, 0) : new Color(0, 0.5f, 1);
    }
}
