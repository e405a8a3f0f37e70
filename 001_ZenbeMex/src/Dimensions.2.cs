/// <summary>
/// Base class for objects that hold a width and a height.
/// </summary>
internal abstract class Dimensions
{
    /// <summary>
    /// Both are raw fields, and nothing here limits their range.
    /// </summary>
    internal int Width;

    internal int Height;

    /// <summary>
    /// Called by the derived classes constructors.
    /// </summary>
    protected Dimensions() { }
}
