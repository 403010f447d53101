/*
 * Named game phases; rows react to clicks only during playersTurn.
 */
using UnityEngine;
using UnityEngine.UI;

public enum GameStates
{
    newGame,
    newRound,
    playersTurn,
    encounter,
    endGame,
    decision,
    start
}
