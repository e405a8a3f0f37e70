/// <summary>
/// Which pixel form a colour transform works on.
/// </summary>
internal enum ColorTransformContext
{
    None,
    Argb32,
    Raw
}
