/// <summary>
/// Pairs a drawing target with an integer level. Neither value is validated, and the level may be
/// negative.
/// </summary>
internal sealed class TargetLevelState : Element5
{
    #region Private Fields

    /// <summary>
    /// Stored by reference and may stay null until it is set.
    /// </summary>
    private DrawingState6 target;
    private int level;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// get the target
    /// </summary>
    public DrawingState6 GetTarget()
    {
        return this.target;
    }

    /// <summary>
    /// set the target
    /// </summary>
    /// <param name="value">Target to set.</param>
    public void SetTarget(DrawingState6 value)
    {
        this.target = value;
    }

    /// <summary>
    /// get the level
    /// </summary>
    public int GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// set the level
    /// </summary>
    /// <param name="value">Level to set.</param>
    public void SetLevel(int value)
    {
        this.level = value;
    }
    #endregion Public Properties

}
