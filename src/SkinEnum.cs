/*
 * Three skin choices, Dummy, Zombi and Robot, numbered 0 to 2.
 */
using UnityEngine;

public enum  SkinEnum
{
    Dummy,
    Zombi,
    Robot
}
