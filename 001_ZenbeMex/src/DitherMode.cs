/// <summary>
/// Values start at 1, so default(DitherMode), which is 0, matches no named member.
/// </summary>
internal enum DitherMode
{
    BILEVEL = 1,
    HALFTONE = 2,
    ERRORDIFFUSE = 3,
}
