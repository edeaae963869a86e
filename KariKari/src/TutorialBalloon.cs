/*
 * Gives BaseBalloon's behaviour its own component type for tutorial balloons, adding no members.
 */
using UnityEngine;

public class TutorialBalloon : BaseBalloon
{
}
