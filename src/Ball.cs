using UnityEngine;

public class Ball : MonoBehaviour
{
    public float speed = 6f;
    private Vector2 direction;

    // Start is called before the first frame update
    void Start()
    {
        Serve();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);

        // Bounces off the top and bottom edges, its radius in.
        if((transform.position.y + getRadius() >= GameManager.topRight.y && direction.y > 0) || (transform.position.y - getRadius() <= GameManager.bottomLeft.y && direction.y < 0)){
            direction.y = -direction.y;
        }

        // Past the left edge player 1 scores, past the right edge player 0.
        if(transform.position.x < GameManager.bottomLeft.x || transform.position.x > GameManager.topRight.x){
            GameObject.Find("GameManager").GetComponent<GameManager>().getPlayer(transform.position.x < GameManager.bottomLeft.x ? 1 : 0).GoalScored();
            Serve();
        }
    }

    // From the centre of the field, always in the same direction, so a game replays the same.
    private void Serve()
    {
        transform.position = (GameManager.bottomLeft + GameManager.topRight) * 0.5f;
        direction = new Vector2(0.8f, 0.6f);
    }

    public Vector2 getDirection() {
        return direction;
    }

    public void setDirection(Vector2 direction) {
        this.direction = direction;
    }

    public float getRadius() {
        return transform.localScale.x / 2;
    }
}
