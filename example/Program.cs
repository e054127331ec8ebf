// The start: does the Unity player's part for the scripts, with the scenes' objects, the button
// presses and the frames. Usage: Example GAME_TYPE SECONDS
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Screen size, scene builds and prefabs are shared statics, so RegisterScenes must run before any
/// LoadScene, and menu and score are only valid after their scenes have been built.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each Player.Frame call advances time by FrameLength = 1/60 s, so the ball at speed 6 moves
    /// 6/60 = 0.1 units per frame.
    /// </summary>
    public const int FramesPerSecond = 60;
    public const float FrameLength = 1f / FramesPerSecond;
    /// <summary>
    /// Set by the Menu scene's build and by the Game scene's build, so each field points at the
    /// last built copy and stays null until that scene first loads.
    /// </summary>
    public static MenuScript menu;
    public static TextMeshProUGUI score;

    // The prefabs are made before any scene loads, so no scene holds them: only their clones play.
    public static void RegisterScenes()
    {
        // Camera.ScreenToWorldPoint divides by these two values, so at 1280 by 720 world x spans
        // ±5 × 1280/720 ≈ ±8.89 while y spans ±5.
        Screen.width = 1280;
        Screen.height = 720;
        var ballObject = new GameObject("Ball") { tag = "Ball" };
        ballObject.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        Ball ball = ballObject.AddComponent<Ball>();
        // The Collider2D brings the object into Player.Frame's overlap test, which uses localScale
        // as the box: 0.3 by 0.3 for the ball and 0.3 by 2 for the paddle.
        ballObject.AddComponent<Collider2D>();
        var paddleObject = new GameObject("Paddle");
        paddleObject.transform.localScale = new Vector3(0.3f, 2, 1);
        Paddle paddle = paddleObject.AddComponent<Paddle>();
        paddleObject.AddComponent<GameAI>();
        paddleObject.AddComponent<Collider2D>();

        SceneManager.Register("Menu", () =>
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            menu = new GameObject("Menu").AddComponent<MenuScript>();
        });
        SceneManager.Register("Game", () =>
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
            // The manager receives the prefab components, not clones, so anything built from them
            // starts from their field values.
            manager.ball = ball;
            manager.paddle = paddle;
            var scoreObject = new GameObject("Score");
            score = scoreObject.AddComponent<TextMeshProUGUI>();
            scoreObject.AddComponent<ScoreUpdater>();
        });
    }

    public static void Main(string[] args)
    {
        RegisterScenes();
        SceneManager.LoadScene("Menu");
        // args[0] must be the exact name of a GAME_TYPE value; the tests show that a name such as
        // "pvp" throws ArgumentException.
        menu.StartGame(args[0]);
        // Because this starts as null, a line is printed on the first frame whose score text is
        // not null, and after that only when the text changes.
        string shown = null;
        // SECONDS is whole seconds, so for example 3 gives 180 frames; a non-number makes
        // int.Parse throw.
        int frames = int.Parse(args[1]) * FramesPerSecond;
        for (int frame = 0; frame < frames; frame++)
        {
            Player.Frame(FrameLength);
            if (score.text != shown) Console.WriteLine("Score: " + (shown = score.text));
        }
        // The key counts as down for the next frame only, because Player.Frame clears keysDown
        // after the Update pass.
        Input.SetKeyDown(KeyCode.M);
        Player.Frame(FrameLength);
        // The M press loads the Menu scene, which is why "Menu" is found again here.
        if (GameObject.Find("Menu") != null) Console.WriteLine("Menu");
        menu.QuitGame();
        if (Application.quitRequested) Console.WriteLine("Quit");
    }
}
