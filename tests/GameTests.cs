/*
 * Drives the game through the same host calls as the console: Load builds a level, Run feeds one
 * line of input and steps the frames, and Program's static fields give access to the built
 * objects. The constructor resets the shared static state and deletes the preferences file, so a
 * top score saved by an earlier test is not read back. Calm loads the game with both spawners
 * gone, so only obstacles that a test places itself can collide. Obstacles are copies of the
 * prefab made through Instantiate, often placed on the ball to hide it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Program;
using static UnityEngine.Engine;

// The engine stand-in is static, so all tests stay in this one class and run one at a time.
public class GameTests
{
    public GameTests()
    {
        buildScene = Build;
        quit = false;
        Advertisement.gameId = null;
        Advertisement.shown = 0;
        File.Delete("PlayerPrefs.txt");
    }

    static float KeyboardX() => keyboardCamera.transform.position.x;
    /// <summary>
    /// Returns the first UI text that starts with the given words; First throws if no text does.
    /// </summary>
    static string Label(string start) => scene.Select(g => g.GetComponent<Text>()?.text).First(t => t?.StartsWith(start) == true);
    static GameObject Obstacle(Vector3 at) => Object.Instantiate(obstaclePrefab, at, Quaternion.identity);

    /// <summary>
    /// Gives how far a reading moved over one input line; for example, Change(KeyboardX, "1") gives
    /// the x step of a single frame.
    /// </summary>
    static float Change(System.Func<float> read, string input) { float before = read(); Run(input); return read() - before; }

    // The game without random obstacles.
    static void Calm()
    {
        Load(2);
        // Both names end in spawner. Destroy only flags them, but Step skips flagged objects at
        // once, so their scripts never start.
        scene.Where(g => g.name.EndsWith("spawner")).ToList().ForEach(Object.Destroy);
    }

    [Fact]
    public void SplashLoadsTheMenuAfterOneSecond()
    {
        Load(0);
        // 49 frames are 0.98 s at 0.02 s each, short of the splash's second; three more frames
        // pass it.
        Run("49");
        Assert.Equal(0, level);
        Run("3");
        Assert.Equal(1, level);
    }

    [Fact]
    public void StartInitialisesAdsAndLoadsTheGame()
    {
        Load(1);
        Assert.True(Advertisement.IsReady());
        Run("start");
        Assert.Equal(2, level);
    }

    [Fact]
    public void AdvertFromTheFifthLoadThenTheCountStartsAgain()
    {
        Load(1);
        var menu = scene[0].GetComponent<startbutton>();
        // The first loop runs until the first advert, within five loads; after that, four loads
        // show nothing and the fifth shows the next advert.
        for (int i = 0; i < 5 && Advertisement.shown == 0; i++) menu.LoadScene(2);
        for (int i = 0; i < 4; i++) menu.LoadScene(2);
        Assert.Equal(1, Advertisement.shown);
        menu.LoadScene(2);
        Assert.Equal(2, Advertisement.shown);
    }

    [Fact]
    public void LikeOpensTheStudioPage()
    {
        Load(1);
        Application.openedURL = null;
        Run("like");
        Assert.StartsWith("https://", Application.openedURL);
    }

    [Fact]
    public void ExitQuits()
    {
        Load(1);
        Run("exit");
        Assert.True(quit);
    }

    [Fact]
    public void BallLatchesOntoFurtherAnchors()
    {
        Calm();
        // 300 frames of a right touch are 6 s; by then the ball must hang from the fourth anchor
        // or a later one, with the anchor before it switched off.
        Run("right 300");
        int k = anchors.FindIndex(a => a.transform == ball.transform.parent);
        Assert.True(k >= 3);
        var holder = anchors[k];
        Assert.False(anchors[k - 1].activeSelf);
        Assert.All(anchors.Take(k + 1), a => Assert.Equal(1, a.GetComponent<AudioSource>().plays));
        Assert.Equal(holder.transform.position.x, holder.GetComponent<LineRenderer>().positions[0].x, 3);
    }

    [Fact]
    public void AnchorsTurnFasterOnTheRightSlowerOnTheLeftWithinRangeAndBob()
    {
        Calm();
        // These are the last two anchors, which the ball never reaches here; index 98 carries
        // rotating and index 99 carries rotating2, which is expected to turn the other way.
        Transform one = anchors[^2].transform, two = anchors[^1].transform;
        Assert.Equal(1.3f, Change(() => one.rotation.angle, "1"), 3);
        Run("right 100");
        Assert.Equal(4.2f, Change(() => one.rotation.angle, "right"), 3);
        Assert.Equal(-4.2f, Change(() => two.rotation.angle, "right"), 3);
        Run("left 100");
        Assert.Equal(0.76f, Change(() => one.rotation.angle, "left"), 3);
        Run("196");
        Assert.Equal(-4f, one.position.y, 1);
    }

    [Fact]
    public void SpawnersSendObstaclesLeftAndOneHidesTheBall()
    {
        Load(2);
        Run("1");
        var first = scene.Single(g => g.GetComponent<obstacle>() != null).transform;
        // The obstacle moves 0.4 left in one frame, which is 20 per second.
        Assert.Equal(-0.4f, Change(() => first.position.x, "1"), 3);
        Object.Destroy(scene.Single(g => g.name == "spawner"));
        // With the first spawner gone, 110 frames (2.2 s) must be enough for the other one, set to
        // start at 2 s, to add a new obstacle.
        Run("110");
        Assert.Contains(scene, g => g.GetComponent<obstacle>() != null && g.transform != first);
        Obstacle(ball.transform.position);
        Run("1");
        Assert.False(ball.activeSelf);
    }

    [Fact]
    public void ObstacleIsDestroyedByAnythingButTheBall()
    {
        Calm();
        var atBall = Obstacle(ball.transform.position);
        var other = Obstacle(new Vector3(50, 0, 0));
        // The two copies at the same point overlap each other, so both should go; the one on the
        // ball overlaps only the ball and stays.
        Obstacle(new Vector3(50, 0, 0));
        Run("1");
        Assert.Contains(atBall, scene);
        Assert.DoesNotContain(other, scene);
    }

    [Fact]
    public void CameraEasesToTheBallAtHeightOne()
    {
        Calm();
        Run("right 100");
        var camera = mainCamera.transform;
        float x = camera.position.x;
        Run("right");
        // Each frame the camera covers 10% of its gap to the ball, the transition value set in
        // Build.
        Assert.Equal(x + (ball.transform.position.x - x) * 0.1f, camera.position.x, 3);
        Assert.Equal(1f, camera.position.y);
    }

    [Fact]
    public void KeyboardCameraSpeedsUpToItsCapAndSlowsOnReleaseAndOnLeftArrow()
    {
        Calm();
        Run("RightArrow 200");
        // After 200 frames of RightArrow, each check is the x move over one more frame.
        Assert.Equal(1.72f * 0.7f, Change(KeyboardX, "RightArrow"), 3);
        Assert.Equal(0.3f * 0.7f, Change(KeyboardX, "1"), 3);
        Assert.Equal(0.04f * 0.7f, Change(KeyboardX, "LeftArrow"), 3);
    }

    [Fact]
    public void ProgressShowsTheBallsXKeepsItOnceTheBallIsHiddenAndRestartsAtZero()
    {
        Calm();
        Run("right 100");
        Assert.Equal("Progress : " + ball.transform.position.x.ToString("f1"), Label("Progress"));
        Obstacle(ball.transform.position);
        Run("1");
        string last = Label("Progress");
        Run("right 60");
        // Once the ball is hidden, the progress text stops changing, however long the right touch
        // is held.
        Assert.Equal(last, Label("Progress"));
        Load(2);
        Assert.Equal(0, ScoreManager.score);
    }

    [Fact]
    public void TopScoreIsSavedAtOnceOnlyWhenBetterAndReadBackOnTheNextStart()
    {
        Calm();
        Run("right 100");
        float saved = File.Exists("PlayerPrefs.txt") ? PlayerPrefs.GetFloat("HS", 0) : 0;
        Assert.True(saved >= ScoreManager.score && saved > 3);
        Assert.Equal("Top Score : " + saved.ToString("f1"), Label("Top Score"));
        // Clearing the static value shows that the next start reads the score back from the saved
        // file.
        highScore.highscore = 0;
        Load(2);
        Run("1");
        Assert.Equal(saved, highScore.highscore);
    }

    [Fact]
    public void GameOverTriggersTheAnimationThenTheMenu()
    {
        Calm();
        Obstacle(ball.transform.position);
        Run("2");
        Assert.Contains("gameover", scene.Single(g => g.name == "game over").GetComponent<Animator>().triggers);
        // 97 frames after the hit, the game is still on level 2; 10 more frames reach the menu.
        Run("95");
        Assert.Equal(2, level);
        Run("10");
        Assert.Equal(1, level);
    }
}
