/*
 * Declares five game states as an enum numbered from zero, so playing is 0 and cutscene is 4.
 */
using UnityEngine;

public enum GameStates { playing, paused, ended, finished, cutscene }
