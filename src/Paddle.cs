/*
 * Moves a paddle up and down, either from an input axis or from a GameAI component, and sends the
 * ball off at an angle when it enters the paddle's trigger. Init must run before Update, because
 * both per-frame methods compare the stored input string. That string is also used as the input
 * axis name and the object name. Speed and height are static, so every paddle shares the values
 * written by whichever Start runs last.
 */
using UnityEngine;

public class Paddle : MonoBehaviour {
    private int goals;
    public static float speed;
    public static float height;            //height of the paddle so that it can be accessed in different files

    private string input;

    public void Init(Vector2 position, string playerType) {
        transform.position = position;
        input = playerType;
        name = playerType;
        goals = 0;
    }

    void Start() {
        height = gameObject.transform.localScale.y;
        speed = 12f;
    }
                   
    void Update(){
        float axis_val = 0f;
        // In player-vs-AI mode only the left paddle is human; every other mode and side takes the
        // AI branch.
        if(GameManager.GAME_TYPE.Equals(GAME_TYPE.PLAYER_VS_PLAYER)||(GameManager.GAME_TYPE.Equals(GAME_TYPE.PLAYER_VS_AI) && input.Equals("PLAYER_LEFT"))){ //Player controlled
            axis_val = Input.GetAxis(input) * Time.deltaTime * speed;
        }
        else { //AI
            Ball ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<Ball>();
            GameAI ai = GetComponent<GameAI>();
            Paddle enemy;
            if(input.Equals("PLAYER_LEFT")){
                enemy = GameObject.Find("GameManager").GetComponent<GameManager>().getPlayer(1);
            }
            else{
                enemy = GameObject.Find("GameManager").GetComponent<GameManager>().getPlayer(0);
            }
            float ballDirX = ball.getDirection().x;
            // Dividing by the absolute value keeps only the sign of the vertical direction, +1 or
            // -1.
            float ballDirY = ball.getDirection().y/Mathf.Abs(ball.getDirection().y);

            // The AI moves only while the ball travels toward its own side; otherwise axis_val
            // stays 0.
            if((input.Equals("PLAYER_LEFT") && ballDirX<0) || (input.Equals("PLAYER_RIGHT") && ballDirX>0)){
                axis_val = ai.getAxis(ballDirY, enemy.transform.position.y, ball.transform.position.y, transform.position.y) * Time.deltaTime * speed;
            }
        }
                
        
        // Stops movement past topRight or bottomLeft but still allows moving back inward.
        if((transform.position.y + height/2 >= GameManager.topRight.y && axis_val>0) || (transform.position.y - height/2 <= GameManager.bottomLeft.y && axis_val<0)){
            axis_val = 0;
        }
        transform.Translate(axis_val*Vector2.up); //move only in y axis
    }
 
    void OnTriggerEnter2D (Collider2D collision){
        if(collision.tag == "Ball"){
            Ball ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<Ball>();
            float y_diff = ((transform.position.y + height/2.0f) - (ball.transform.position.y + ball.getRadius()));
                                               
            // Maps the hit point to an angle from -PI/8 to PI/8: y_diff of 0 gives -PI/8, height/2
            // gives 0 (straight across), and height gives PI/8.
            float dir = (Mathf.PI/4.0f)*(y_diff/height) - Mathf.PI/8;
            float ball_x_dir = Mathf.Cos(dir);
            float ball_y_dir = Mathf.Sin(dir);
            int ball_x_sign = 1;
            if(input=="PLAYER_RIGHT"){
                ball_x_sign = -1;
            }
            // Only x changes sign for the right paddle, so that paddle sends the ball left.
            ball.setDirection(new Vector2(ball_x_dir * ball_x_sign, ball_y_dir));
        }
    }

    public void GoalScored(){
        goals++;
    }

    public int GetGoals(){
        return goals;
    }
}
