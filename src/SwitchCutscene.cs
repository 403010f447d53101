/*
 * Starts a new game through the GameManager singleton on CallNewGame.
 */
using UnityEngine;

public class SwitchCutscene : MonoBehaviour
{
    public void CallNewGame()
    {
        GameManager.instance.NewGame();
    }
}
