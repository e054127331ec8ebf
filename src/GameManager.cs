/*
 * Sets up the game scene. It stores the camera's world-space corners in static fields, spawns one
 * ball and two paddles from prefabs near the left and right edges, and keeps the paddles for
 * getPlayer. Pressing M returns to the Menu scene. The static GAME_TYPE is set through Init or by
 * the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Ball ball;
    public Paddle paddle;
    public GameAI gameAI;
    public static Vector2 bottomLeft;
    public static Vector2 topRight;
    public static GAME_TYPE GAME_TYPE;

    private Paddle[] players = new Paddle[2];

    public void Init(GAME_TYPE GAME_TYPE) {
        GameManager.GAME_TYPE = GAME_TYPE;
    }

    // Start is called before the first frame update
    void Start()
    {
        bottomLeft = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
        topRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        Instantiate(ball);

        Paddle player1 = Instantiate(paddle);
        Paddle player2 = Instantiate(paddle);

        // Each paddle sits one unit below the top edge and two paddle widths in from its side.
        player1.Init(new Vector2(bottomLeft.x, topRight.y-1) + Vector2.right * player2.transform.localScale.x*2, "PLAYER_LEFT");
        players[0] = player1;
        player2.Init(new Vector2(topRight.x, topRight.y-1) - Vector2.right * player1.transform.localScale.x * 2, "PLAYER_RIGHT");
        players[1] = player2;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    /// <summary>
    /// Index 0 is the left paddle and 1 the right; any other index returns null.
    /// </summary>
    public Paddle getPlayer(int i) {
        if (i >= 0 && i <= 1)
        {
            return players[i];
        } return null;
    }
}
