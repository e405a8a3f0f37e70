/// <summary>
/// Holds a target opcode, null until set, and a float limit that starts at positive infinity, so an
/// unset limit compares greater than any finite value.
/// </summary>
internal sealed class LimitState
{
    #region Fields

    private OpCode3 mTarget = null;

    private float mLimit = float.PositiveInfinity;
    #endregion

    public LimitState()
    {
    }

    #region Methods

    public OpCode3 GetTarget()
    {
        return this.mTarget;
    }

    public void SetTarget(OpCode3 value)
    {
        this.mTarget = value;
    }

    public float GetLimit()
    {
        return this.mLimit;
    }

    public void SetLimit(float value)
    {
        this.mLimit = value;
    }
    #endregion
}
