/*
 * Adds nothing to BaseBalloon; it only gives the plate's balloon its own type.
 */
using UnityEngine;

public class PlateBalloon : BaseBalloon
{
}
