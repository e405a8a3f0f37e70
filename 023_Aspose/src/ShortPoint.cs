/// <summary>
/// Holds a pair of 16-bit signed coordinates tied to the parent state passed to the base
/// constructor; X and Y both start at zero.
/// </summary>
internal sealed class ShortPoint : ParentState
{
    #region Attributes
    private short x;
    private short y;
    #endregion

    #region Constructors
    internal ShortPoint(ParentState parent) : base(parent) { }
    #endregion

    #region Properties
    internal short X
    {
        get { return this.x; }
        set { this.x = value; }
    }

    internal short Y
    {
        get { return this.y; }
        set { this.y = value; }
    }
    #endregion
}
