namespace Aspose.Drawing.Drawing2D
{
    /// <summary>
    /// The direction of a linear gradient.
    /// </summary>
    public enum LinearGradientMode
    {
        Vertical = 1,
        ForwardDiagonal = 2,
        BackwardDiagonal = 3,
    }
}
