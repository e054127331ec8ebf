/*
 * Menu buttons: StartGame parses its text into GAME_TYPE and loads Game, and QuitGame exits the
 * application.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public void StartGame(string gameType)
    {
        GameManager.GAME_TYPE = (GAME_TYPE)Enum.Parse(typeof(GAME_TYPE), gameType);

        SceneManager.LoadScene("Game");
    }
    public void QuitGame() {
        Application.Quit();
    }
}
