/// <summary>
/// Four bullet effects; NORMAL is 0, so uninitialized fields default to it.
/// </summary>
public enum BulletEffect
{
    NORMAL, XAXIS, YAXIS, ZAXIS
}
