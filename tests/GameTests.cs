/*
 * Plays the Pong scripts headlessly with xUnit through the Unity stub, one Player.Frame of 1/60 s
 * at a time. The static constructor registers the scenes once, and each test's constructor clears
 * both paddle axes and reloads the Menu scene, so every test starts from the menu. StartGame
 * presses the menu's button and runs one frame, and PlaceBall sets the live ball's position and
 * direction before the frames being checked. Because axes, keys and scene objects are static, the
 * tests must run one after another.
 */
using System;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Registration runs once for the class; the prefabs it creates are dropped from play by the
    /// first LoadScene, which replaces the object list.
    /// </summary>
    static GameTests() => Program.RegisterScenes();

    public GameTests()
    {
        // Axis values persist between tests until set again, so they are zeroed here to keep a
        // previous test's input from moving the paddles.
        Input.SetAxis("PLAYER_LEFT", 0);
        Input.SetAxis("PLAYER_RIGHT", 0);
        SceneManager.LoadScene("Menu");
    }

    // Presses the menu's game button and plays the game's first frame.
    static GameManager StartGame(GAME_TYPE type)
    {
        Program.menu.StartGame(type.ToString());
        // The first frame runs Start on every behaviour of the newly loaded Game scene before the
        // manager is looked up.
        Frames(1);
        return GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Player.Frame(Program.FrameLength);
    }

    static Ball PlaceBall(float x, float y, float dirX, float dirY)
    {
        // This finds the first Ball-tagged object in the loaded scene; the prefab is not in that
        // list, because LoadScene replaced it.
        Ball ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<Ball>();
        ball.transform.position = new Vector2(x, y);
        ball.setDirection(new Vector2(dirX, dirY));
        return ball;
    }

    [Fact]
    public void GameButtonSetsTheTypeAndLoadsTheGame()
    {
        // An unknown name must throw before any scene change, which is why the Menu is still
        // present and no GameManager exists yet.
        Assert.Throws<ArgumentException>(() => Program.menu.StartGame("pvp"));
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("GameManager"));

        GameManager manager = StartGame(GAME_TYPE.AI_VS_AI);
        Assert.Equal(GAME_TYPE.AI_VS_AI, GameManager.GAME_TYPE);
        manager.Init(GAME_TYPE.PLAYER_VS_AI);
        Assert.Equal(GAME_TYPE.PLAYER_VS_AI, GameManager.GAME_TYPE);
    }

    [Fact]
    public void QuitButtonAsksToQuit()
    {
        Program.menu.QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void GameSetsUpOneBallAndTwoPaddles()
    {
        GameManager manager = StartGame(GAME_TYPE.PLAYER_VS_PLAYER);
        Assert.Single(Object.FindObjectsOfType<Ball>());
        Assert.Equal(2, Object.FindObjectsOfType<Paddle>().Length);
        Paddle left = manager.getPlayer(0), right = manager.getPlayer(1);
        Assert.Same(left.gameObject, GameObject.Find("PLAYER_LEFT"));
        Assert.Same(right.gameObject, GameObject.Find("PLAYER_RIGHT"));
        Assert.Equal(GameManager.bottomLeft.x + 0.6f, left.transform.position.x, 4);
        Assert.Equal(GameManager.topRight.x - 0.6f, right.transform.position.x, 4);
        Assert.Equal(4f, left.transform.position.y, 4);
        Assert.Equal(4f, right.transform.position.y, 4);
        Assert.Null(manager.getPlayer(-1));
        Assert.Null(manager.getPlayer(2));
    }

    [Fact]
    public void MGoesBackToTheMenu()
    {
        StartGame(GAME_TYPE.PLAYER_VS_PLAYER);
        Input.SetKeyDown(KeyCode.M);
        Frames(1);
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("GameManager"));
    }

    [Fact]
    public void PlayerPaddlesFollowTheirAxesAndStopAtTheTop()
    {
        GameManager manager = StartGame(GAME_TYPE.PLAYER_VS_PLAYER);
        Input.SetAxis("PLAYER_LEFT", -1);
        Input.SetAxis("PLAYER_RIGHT", 1);
        Frames(1);
        // One frame at axis -1 moves the left paddle from 4 to 3.8, which is 0.2 per frame or 12
        // units per second. The right paddle at axis +1 stays at 4, its top limit.
        Assert.Equal(3.8f, manager.getPlayer(0).transform.position.y, 4);
        Assert.Equal(4f, manager.getPlayer(1).transform.position.y, 4);
        Input.SetAxis("PLAYER_RIGHT", -1);
        Frames(1);
        Assert.Equal(3.8f, manager.getPlayer(1).transform.position.y, 4);
    }

    [Fact]
    public void Benchmark03SpawnsTextObjects()
    {
        Benchmark03 tmp = new GameObject().AddComponent<Benchmark03>();
        tmp.NumberOfNPC = 3;
        // This frame runs Benchmark03's Start, which spawns the requested three TextMeshPro
        // objects.
        Frames(1);
        TextMeshPro[] spawned = Object.FindObjectsOfType<TextMeshPro>();
        Assert.Equal(3, spawned.Length);
        Assert.All(spawned, t => Assert.Equal("@", t.text));

        var font = new Font { material = new Material() };
        Benchmark03 legacy = new GameObject().AddComponent<Benchmark03>();
        legacy.SpawnType = 1;
        legacy.TheFont = font;
        Frames(1);
        TextMesh[] meshes = Object.FindObjectsOfType<TextMesh>();
        Assert.Equal(12, meshes.Length);
        // Each TextMesh has a Renderer because the stub's AddComponent adds one for TextMesh; that
        // Renderer must carry the font's material.
        Assert.All(meshes, t => Assert.Same(font.material, t.GetComponent<Renderer>().sharedMaterial));
        Assert.All(meshes, t => Assert.Same(font, t.font));

        new GameObject().AddComponent<Benchmark03>().SpawnType = 1;
        // Without TheFont, spawning throws; the stub's Send invokes with DoNotWrapExceptions, so
        // the NullReferenceException surfaces as it is rather than as a TargetInvocationException.
        Assert.Throws<NullReferenceException>(() => Frames(1));
    }

    [Fact]
    public void BallBouncesOffTopAndBottom()
    {
        StartGame(GAME_TYPE.PLAYER_VS_PLAYER);
        Ball ball = PlaceBall(0, 4.8f, 0, 1);
        // Each frame moves the ball 0.1 units, so three frames are enough to reach the top edge,
        // flip the direction and come back below 4.8.
        Frames(3);
        Assert.True(ball.getDirection().y < 0 && ball.transform.position.y < 4.8f);
        PlaceBall(0, -4.8f, 0, -1);
        Frames(3);
        Assert.True(ball.getDirection().y > 0 && ball.transform.position.y > -4.8f);
    }

    [Fact]
    public void GoalsScoreAndServeAgain()
    {
        GameManager manager = StartGame(GAME_TYPE.PLAYER_VS_PLAYER);
        Ball ball = PlaceBall(GameManager.bottomLeft.x + 0.05f, 0, -1, 0);
        // Starting 0.05 inside the left edge and moving 0.1 per frame, the ball crosses the edge
        // in this frame, so player 1 scores and the ball is served from the centre.
        Frames(1);
        Assert.Equal(1, manager.getPlayer(1).GetGoals());
        Assert.Equal(0f, ball.transform.position.x, 4);
        Assert.Equal(0f, ball.transform.position.y, 4);
        // The score text shows the goal only after one more frame; the left number is player 0's
        // goals and the right number is player 1's.
        Frames(1);
        Assert.Equal("0       1", Program.score.text);

        PlaceBall(GameManager.topRight.x - 0.05f, 0, 1, 0);
        Frames(2);
        Assert.Equal("1       1", Program.score.text);
    }

    [Fact]
    public void PaddlesSendTheBallBackWithTheSameVerticalSign()
    {
        GameManager manager = StartGame(GAME_TYPE.PLAYER_VS_PLAYER);
        // The ball starts 0.4 right of the paddle's centre, while contact needs a gap under (0.3 +
        // 0.3)/2 = 0.3. After frame 1 the gap is exactly 0.3, which is no contact; after frame 2
        // it is 0.2, which fires the trigger, and the vertical offset of 0.7 is within (0.3 + 2)/2
        // = 1.15.
        Ball ball = PlaceBall(manager.getPlayer(0).transform.position.x + 0.4f, 4.7f, -1, 0);
        Frames(3);
        Vector2 fromLeft = ball.getDirection();
        PlaceBall(manager.getPlayer(1).transform.position.x - 0.4f, 4.7f, 1, 0);
        Frames(3);
        Vector2 fromRight = ball.getDirection();
        Assert.True(fromLeft.x > 0 && fromRight.x < 0);
        Assert.True(fromLeft.y < 0 && fromRight.y < 0);
    }

    [Fact]
    public void AiPaddleMovesTowardABallHeadingToIt()
    {
        GameManager manager = StartGame(GAME_TYPE.PLAYER_VS_AI);
        Transform left = manager.getPlayer(0).transform, right = manager.getPlayer(1).transform;
        float leftY = left.position.y, rightY = right.position.y;
        PlaceBall(0, -3, -0.8f, -0.6f);
        // With the ball heading left, away from the right-hand AI paddle, the AI paddle holds
        // still, and the left paddle holds still at axis 0.
        Frames(1);
        Assert.Equal(rightY, right.position.y);
        Assert.Equal(leftY, left.position.y);
        Input.SetAxis("PLAYER_LEFT", -1);
        PlaceBall(0, -3, 0.8f, -0.6f);
        Frames(1);
        // With the ball heading right and lying below it, the AI paddle moves down one full step
        // of 0.2, the same step the left paddle takes at axis -1.
        Assert.Equal(rightY - 0.2f, right.position.y, 4);
        Assert.Equal(leftY - 0.2f, left.position.y, 4);
    }

    [Fact]
    public void GetAxisStepsTowardThePredictedImpactPoint()
    {
        GameAI ai = StartGame(GAME_TYPE.PLAYER_VS_AI).getPlayer(1).GetComponent<GameAI>();
        // Rule 13 alone: impact ML, so the aimed spot is myPos + 0.5 and meets the ball at -0.5.
        Assert.Equal(1f, ai.getAxis(-1, 0, 0, -0.6));
        Assert.Equal(-1f, ai.getAxis(-1, 0, 0, -0.4));
        // Rule 12 alone: impact H, so the aimed spot is about myPos - 0.83.
        Assert.Equal(1f, ai.getAxis(-1, 0, -2.5, -1.9));
        Assert.Equal(-1f, ai.getAxis(-1, 0, -2.5, -1.5));
        // No rule fires: the paddle stays.
        Assert.Equal(0f, ai.getAxis(0, 0, 0, 0));
    }
}
