using UnityEngine;

public class PlateBalloon : BaseBalloon
{
    public PlateBalloon()
        : base()
    { }
}
