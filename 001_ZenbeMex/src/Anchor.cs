/// <summary>
/// Names thirteen anchor positions. Each has an explicit, non-sequential integer, and none is 0, so
/// default(Anchor) matches no named member.
/// </summary>
internal enum Anchor
{
    LeftTop = 131072,

    LeftCenter = 327683,

    LeftBottom = 524294,

    RightTop = 2,

    RightCenter = 196613,

    RightBottom = 393224,

    AboveLeft = 393216,

    AboveCenter = 458753,

    AboveRight = 524290,

    BelowLeft = 6,

    BelowCenter = 65543,

    BelowRight = 131080,

    Center = 262148
}
