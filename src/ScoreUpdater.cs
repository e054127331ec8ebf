using UnityEngine;
using TMPro;

public class ScoreUpdater : MonoBehaviour
{
    private TextMeshProUGUI textMesh;
    // Start is called before the first frame update
    void Start()
    {
        textMesh=gameObject.GetComponent<TextMeshProUGUI>();    
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame, with player 0's goals on the left and player 1's on the right.
        string score = GameObject.Find("GameManager").GetComponent<GameManager>().getPlayer(0).GetGoals() + "       " + GameObject.Find("GameManager").GetComponent<GameManager>().getPlayer(1).GetGoals();
        textMesh.text = score;
    }
}
