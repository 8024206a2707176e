/*
 * Lists six item kinds as an enum, numbered root 0 through flint 5.
 */
using UnityEngine;

public enum Items { root, mushroom, cherry, stick, oil, flint, }
