/*
 * Declares a two-value enum of game states: playing and gameover.
 */
using UnityEngine;

public enum GameState {playing,gameover}
