using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game and the engine's stand-in keep static state, so the tests stand in one class and run one at a time.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test.
    /// </summary>
    public GameTests()
    {
        // Clears all saved data, so counters, dates and best scores start from their defaults.
        PlayerPrefs.DeleteAll();
        // Sets a 1080×1920 portrait screen, whose centre (540, 960) is where Host.Swipe starts its
        // touches.
        Screen.width = 1080;
        Screen.height = 1920;
    }

    /// <summary>
    /// The single frame after Build lets the scripts' start-up run, such as the grid snapping,
    /// before any input arrives.
    /// </summary>
    private static PlayerController Level(string map, string sceneName = "5x5-1", bool first = false)
    {
        var player = Host.Build(sceneName, map, first);
        Engine.Frame(Host.FrameTime);
        return player;
    }

    /// <summary>
    /// Swipes the default 100 pixels, then waits up to 1000 frames for the player to reach the top
    /// of its position stack.
    /// </summary>
    private static void Slide(PlayerController player, Vector2 direction)
    {
        Host.Swipe(direction);
        Host.Rest(player);
    }

    /// <summary>
    /// Builds a fresh level on each call, so the three arrow cases share no state.
    /// </summary>
    private static (int, int) SlideOnce(string map, Vector2 direction)
    {
        var player = Level(map);
        Slide(player, direction);
        return Host.Cell(player);
    }

    /// <summary>
    /// Restoring Console.Out in finally keeps later tests from writing into this writer even when
    /// the action throws.
    /// </summary>
    private static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void SwipeSlidesThePlayerToTheGridsEdgeAndDrawsItsPath()
    {
        var player = Level("P...\n....");
        // A 31-pixel swipe leaves the player at (0, 0), so it falls short of a slide.
        Host.Swipe(Vector2.right, 31);
        Host.Rest(player);
        Assert.Equal((0, 0), Host.Cell(player));

        Slide(player, Vector2.right);
        Assert.Equal((3, 0), Host.Cell(player));
        var path = Assert.Single(player.pathStack).transform;
        // The path runs from x 0 to x 3 × 1.25 = 3.75, so its centre is 1.875 and its length 3.75
        // is added to the prefab's 0.2 width.
        Assert.Equal(1.875f, path.position.x, 3);
        Assert.Equal(0.2f + 3.75f, path.localScale.x, 3);
    }

    [Fact]
    public void KeyboardButtonsSlideThePlayerButNotTwoAtOnce()
    {
        var player = Level("P.\n..");
        // In keyboard mode a released button moves the player on the next frame.
        player.controller = PlayerController.Controller.Keyboard;
        Input.buttonsUp.Add("Right");
        Engine.Frame(Host.FrameTime);
        Host.Rest(player);
        Assert.Equal((1, 0), Host.Cell(player));

        // Down would reach (1, 1) and Left (0, 0), yet two buttons released together move the
        // player nowhere.
        Input.buttonsUp.UnionWith(new[] { "Down", "Left" });
        Engine.Frame(Host.FrameTime);
        Host.Rest(player);
        Assert.Equal((1, 0), Host.Cell(player));
    }

    [Fact]
    public void OppositeSwipeOrGoBackUndoesTheLastMoveThroughAnArrow()
    {
        var player = Level("P.>..\n.....");
        Slide(player, Vector2.right);
        Assert.Equal((4, 0), Host.Cell(player));
        // The arrow splits the slide into two path parts, one before it and one after it.
        Assert.Equal(2, player.pathStack.Count);

        // A '>' arrow stops a leftward slide at (3, 0), so reaching (0, 0) means the whole move
        // was undone, arrow included.
        Slide(player, Vector2.left);
        Assert.Equal((0, 0), Host.Cell(player));
        Assert.Null(Object.FindObjectOfType<PathPart>());

        Slide(player, Vector2.right);
        // GoBack undoes the move in the same way as the opposite swipe.
        player.GoBack();
        Host.Rest(player);
        Assert.Equal((0, 0), Host.Cell(player));
        Assert.Empty(player.pathStack);
    }

    [Fact]
    public void OwnPathBlocksTheSlide()
    {
        // Right reaches (2, 0), down (2, 2) and left (0, 2); the last move up stops at (0, 1)
        // because (0, 0) already holds path.
        var player = Level("P..\n...\n...");
        foreach (var direction in new[] { Vector2.right, Vector2.down, Vector2.left, Vector2.up })
        {
            Slide(player, direction);
        }
        Assert.Equal((0, 1), Host.Cell(player));
    }

    [Fact]
    public void ArrowLetsThroughOnlyFromBehind()
    {
        // A '>' lets the player pass when it points the way of the slide.
        Assert.Equal((2, 0), SlideOnce("P>.", Vector2.right));
        // A slide against the arrow stops on the cell in front of it.
        Assert.Equal((3, 0), SlideOnce("..>.P", Vector2.left));
        // The '^' arrow, turned 90 degrees, points up, so the slide up from (0, 2) goes through
        // it.
        Assert.Equal((0, 0), SlideOnce(".\n^\nP", Vector2.up));
    }

    [Fact]
    public void KeyOpensTheJailsOfItsColourAndGoingBackClosesThem()
    {
        // Jail J shares key K's colour and jail j has the other colour.
        var player = Level("PK.J.\n..j..");
        Assert.Equal(2, Host.ClosedJails());
        // Crossing K opens J, so the slide passes column 3 and ends at (4, 0), with only j left
        // closed.
        Slide(player, Vector2.right);
        Assert.Equal((4, 0), Host.Cell(player));
        Assert.Equal(1, Host.ClosedJails());

        // Undoing the move closes J again.
        Slide(player, Vector2.left);
        Assert.Equal((0, 0), Host.Cell(player));
        Assert.Equal(2, Host.ClosedJails());

        // The closed j at (2, 1) stops the slide at (1, 1).
        Slide(player, Vector2.down);
        Slide(player, Vector2.right);
        Assert.Equal((1, 1), Host.Cell(player));
    }

    [Fact]
    public void LeavingAKeyAnotherWayKeepsItsJailsOpen()
    {
        var player = Level("P.K\nJ..");
        foreach (var direction in new[] { Vector2.right, Vector2.down, Vector2.left })
        {
            Slide(player, direction);
        }
        Assert.Equal((0, 1), Host.Cell(player));
        // The player leaves the key by sliding down rather than by undoing, and ends on J's cell
        // with no jail closed.
        Assert.Equal(0, Host.ClosedJails());
    }

    [Fact]
    public void ExitSavesTheCompletionAndLoadsTheNextLevelOnceItsAnimationHasPlayed()
    {
        // Two 5x5 levels make "5x5-2" the next scene after "5x5-1".
        var data = new DataManager();
        data.SetLevelCount("5x5", 2);
        Slide(Level("P.E"), Vector2.right);
        var animation = Object.FindObjectOfType<ExitAnimationScript>();
        // Completion is saved as soon as the exit is reached, before the animation runs.
        Assert.Same(Object.FindObjectOfType<Canvas>().transform, animation.transform.parent);
        Assert.Equal(1, data.GetCompletion("5x5"));

        // Halfway through the animation the scene is still the same; after the second half the
        // next level is loaded.
        Engine.Frame(animation.animationLength / 2);
        Assert.Equal("5x5-1", SceneManager.GetActiveScene().name);
        Engine.Frame(animation.animationLength / 2);
        Assert.Equal("5x5-2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ExitAfterAModesLastLevelLoadsRateForTheTutorialElseMenu()
    {
        new DataManager().SetLevelCount("tutorial", 3);
        new DataManager().SetLevelCount("5x5", 2);
        // Scene "tutorial-3" is the last of three tutorial levels and "5x5-2" the last of two 5x5
        // levels.
        foreach (var (sceneName, next) in new[] { ("tutorial-3", "rate"), ("5x5-2", "menu") })
        {
            Slide(Level("PE", sceneName), Vector2.right);
            Assert.Equal(next, Object.FindObjectOfType<ExitAnimationScript>().levelName);
        }
    }

    [Fact]
    public void PlayerAndTilesSnapToTheGridOnStart()
    {
        // Build without Level runs no frame, so objects moved now are snapped by the scripts'
        // start-up and not by Host's layout.
        var player = Host.Build("5x5-1", "P>", false);
        var arrow = Object.FindObjectOfType<ArrowScript>().transform;
        player.transform.position = new Vector3(0.7f, -0.4f, 0);
        arrow.position = new Vector3(1.9f, 0.1f, 0);
        arrow.eulerAngles = new Vector3(0, 0, 80);
        Engine.Frame(Host.FrameTime);
        Assert.Equal(new Vector3(0.625f, -0.625f, 0), player.transform.position);
        Assert.Equal(new Vector3(1.875f, 0, 0), arrow.position);
        Assert.Equal(90f, arrow.eulerAngles.z);
    }

    [Fact]
    public void TeleportMovesThePlayerAndBack()
    {
        var player = Level("P..");
        // (2.5, 0) lies two cells right of the start, so the player's cell becomes (2, 0).
        player.TeleportHead(new Vector3(2.5f, 0, 0));
        Assert.Equal((2, 0), Host.Cell(player));
        player.TeleportBack();
        Assert.Equal((0, 0), Host.Cell(player));
    }

    [Fact]
    public void AdIsShownAndCountedOnANewDayOnce5x5Level1IsDone()
    {
        // Finishing 5x5 level 1 makes the player eligible for ads; the last play date is still its
        // default, so today counts as a new day.
        var data = new DataManager();
        data.SetCompletion("5x5", 1);
        Level("P", first: true);
        Object.FindObjectOfType<AdvertisementManager>().UpdateAdvertisement();
        Assert.Equal(1, data.GetNumberOfAdsDisplayed());
        Assert.Equal(DateTime.Now.Date, data.GetLastPlayDate());
        Assert.Equal(0, data.GetTimeSinceLastAdvertisement());
    }

    [Fact]
    public void NoAdWhenInactiveBefore5x5Level1OrBeforeThePeriodOnTheSameDay()
    {
        var data = new DataManager();
        // Before 5x5 level 1 is done no ad is shown, and none is shown while the manager is
        // inactive.
        Level("P", first: true);
        var advertisement = Object.FindObjectOfType<AdvertisementManager>();
        advertisement.UpdateAdvertisement();
        data.SetCompletion("5x5", 1);
        advertisement.active = false;
        advertisement.UpdateAdvertisement();
        Assert.Equal(0, data.GetNumberOfAdsDisplayed());

        advertisement.active = true;
        // With today as the last play date, only the elapsed time can trigger an ad.
        data.SetLastPlayDate(DateTime.Now);
        Engine.Frame(1);
        advertisement.UpdateAdvertisement();
        Assert.Equal(0, data.GetNumberOfAdsDisplayed());
        // The time since the last ad is Level's frame (1/60) plus Frame(1), about 1.017 seconds.
        Assert.Equal(1 + Host.FrameTime, data.GetTimeSinceLastAdvertisement(), 3);

        // Another 300 seconds passes the period, so one ad is shown and the timer is reset to 0.
        Engine.Frame(advertisement.advertisementPeriodInSecond);
        advertisement.UpdateAdvertisement();
        Assert.Equal(1, data.GetNumberOfAdsDisplayed());
        Assert.Equal(0, data.GetTimeSinceLastAdvertisement());

        // A second call at once shows nothing, since no time has passed on the same day.
        advertisement.UpdateAdvertisement();
        Assert.Equal(1, data.GetNumberOfAdsDisplayed());
    }

    [Fact]
    public void GooglePlayGamesSignsInAndKeepsTheHigherBestScoreOnBothSides()
    {
        // The board is given a score of 100 before the game signs in.
        var gpg = new GPGManager();
        gpg.Initialize();
        gpg.PostScore(100, null);
        var board = 0;
        gpg.LoadScore(score => board = score);
        var data = new DataManager();
        // On sign-in the button is enabled and the local best takes the board's higher 100.
        Level("P", first: true);
        Assert.True(Object.FindObjectOfType<Button>().interactable);
        Assert.Equal(board, data.GetBestScore());

        // A local best of 101 now beats the board, so the next sign-in pushes it there.
        data.SetBestScore(board + 1);
        Level("P", first: true);
        gpg.LoadScore(score => board = score);
        Assert.Equal(data.GetBestScore(), board);
        Assert.Contains($"best score {board}", Output(gpg.ShowLeaderboard));
    }

    private static string Notify(DayOfWeek day, int hour, string culture = "en-US")
    {
        // The culture chooses between the notification's French and default text.
        var uiCulture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            Host.Build("5x5-1", "P", true);
            var sender = Object.FindObjectOfType<NotificationSender>();
            sender.day = day;
            sender.hour = hour;
            // Only the first frame is captured, which is when the notification is scheduled.
            return Output(() => Engine.Frame(Host.FrameTime));
        }
        finally
        {
            CultureInfo.CurrentUICulture = uiCulture;
        }
    }

    [Fact]
    public void NotificationIsScheduledForTheNextGivenWeekdayAndTime()
    {
        var today = DateTime.Today;
        Assert.Contains($"due {today.AddDays(1).AddHours(9):yyyy-MM-dd HH:mm}: New paths: A week", Notify(today.AddDays(1).DayOfWeek, 9));
        // Today's weekday at the current hour is already past, so it falls seven days ahead.
        Assert.Contains($"due {today.AddDays(7).AddHours(DateTime.Now.Hour):yyyy-MM-dd HH:mm}", Notify(today.DayOfWeek, DateTime.Now.Hour));
        // Yesterday's weekday is six days ahead.
        Assert.Contains($"due {today.AddDays(6).AddHours(12):yyyy-MM-dd HH:mm}", Notify(today.AddDays(-1).DayOfWeek, 12));
        // One pending after three earlier sends shows that earlier notifications were cancelled
        // first.
        Assert.Contains("Une semaine a passé : viens tracer de nouveaux chemins ! (1 pending)", Notify(today.DayOfWeek, 12, "fr-FR"));
    }

    [Fact]
    public void CameraFitsANarrowScreenKeepingItsTopEdgeAndLeavesAWideOne()
    {
        // A 1000×2000 screen has an aspect ratio of 0.5, narrower than the layout.
        Screen.width = 1000;
        Screen.height = 2000;
        Level("P");
        var camera = Object.FindObjectOfType<Camera>();
        // Size 80 with the top edge kept at 22.5 puts the camera at y = −57.5.
        Assert.Equal(80, camera.orthographicSize, 3);
        Assert.Equal(22.5f, camera.transform.position.y + camera.orthographicSize, 3);
        // The collider is 2 × 80 × 0.5 = 80 wide and 2 × 80 = 160 high.
        Assert.Equal(new Vector2(80, 160), camera.GetComponent<BoxCollider2D>().size);

        // On a wide screen the size stays at the 22.5 set by Host.
        Screen.width = 2400;
        Screen.height = 1080;
        Level("P");
        Assert.Equal(22.5f, Object.FindObjectOfType<Camera>().orthographicSize);
    }

    [Fact]
    public void DataManagerSavesProgressAndStatistics()
    {
        var data = new DataManager();
        Assert.Equal(new DateTime(), data.GetLastPlayDate());
        // Only the date is kept, and its time of day is dropped.
        data.SetLastPlayDate(new DateTime(2026, 12, 10, 15, 30, 0));
        data.IncrementNumberOfTry();
        data.IncrementNumberOfTry();
        data.IncrementPlayTime(1.5f);
        data.SetCompletion("6x6", 3);
        // Completion keeps the higher value, 3, and the level count keeps 4 after 1.
        data.SetCompletion("6x6", 2);
        data.SetLevelCount("7x7", 4);
        data.SetLevelCount("7x7", 1);
        Assert.Equal(new DateTime(2026, 12, 10), data.GetLastPlayDate());
        Assert.Equal(2, data.GetNumberOfTry());
        Assert.Equal(1.5f, data.GetPlayTime());
        Assert.Equal(3, data.GetCompletion("6x6"));
        Assert.Equal(0, data.GetCompletion("7x7"));
        Assert.Equal(4, data.GetLevelCount("7x7"));
        Assert.Equal(0, data.GetLevelCount("6x6"));

        // ResetData clears the progress, try and date values asserted below.
        data.ResetData();
        Assert.Equal(0, data.GetCompletion("6x6"));
        Assert.Equal(0, data.GetNumberOfTry());
        Assert.Equal(new DateTime(), data.GetLastPlayDate());
    }
}
