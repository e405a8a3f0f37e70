/// <summary>
/// One shared System.Drawing identity matrix, created when the class is first used.
/// </summary>
internal static class TransformHolder
{
    private static readonly System.Drawing.Drawing2D.Matrix transformation = new System.Drawing.Drawing2D.Matrix();
}
