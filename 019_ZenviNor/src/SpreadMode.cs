/// <summary>
/// Edge spread modes, numbered 0 to 3: clamp, repeat, mirror and decal.
/// </summary>
internal enum SpreadMode : int
{
    Clamp = 0,
    Repeat = 1,
    Mirror = 2,
    Decal = 3,
}
