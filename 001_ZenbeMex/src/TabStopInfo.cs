using ZenbeMex;

/// <summary>
/// Represents a tab stop at a specific position.
/// </summary>
internal sealed class TabStopInfo
{
    /// <summary>
    /// The alignment type.
    /// </summary>
    private readonly TabAlignment alignment;

    /// <summary>
    /// Stores position of the tab stop.
    /// </summary>
    private readonly double position;

    /// <summary>
    /// The tab stop leader.
    /// </summary>
    private readonly TabLeader leader;

    /// <summary>
    /// True if this is a default tab stop.
    /// </summary>
    private readonly bool isDefault;

    /// <summary>
    /// Initializes a new instance of the <see cref="TabStopInfo" /> class.
    /// </summary>
    /// <param name="stop">The tab stop.</param>
    internal TabStopInfo(TabStop stop)
    {
        // Positions are snapped to whole units on creation, so equal stops compare equal.
        position = Round(stop.Position);
        alignment = stop.Alignment;
        leader = stop.Leader;
        isDefault = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TabStopInfo" /> class.
    /// </summary>
    /// <param name="pos">Position of the tab stop.</param>
    internal TabStopInfo(double pos)
    {
        // A default stop is always left aligned with no leader.
        position = Round(pos);
        alignment = TabAlignment.Left;
        leader = TabLeader.None;
        isDefault = true;
    }

    /// <summary>
    /// Checks if position of this tab stop is greater than the given point.
    /// </summary>
    /// <param name="point">The point to check against.</param>
    /// <returns>
    /// True if tab stop position is greater than <c>point</c>
    /// </returns>
    internal bool IsBeyond(double point)
    {
        // Both values are compared in whole units. Differences smaller than one unit do not count,
        // because truncation can make them equal.
        int x = UnitConverter.ToUnits(this.GetPosition());
        int y = UnitConverter.ToUnits(point);

        return x > y;
    }

    /// <summary>
    /// Returns the alignment of this tab stop.
    /// </summary>
    internal TabAlignment GetAlignment()
    {
        return alignment;
    }

    /// <summary>
    /// Returns position of this tab stop.
    /// </summary>
    internal double GetPosition()
    {
        return position;
    }

    /// <summary>
    /// Returns the leader type of this tab stop.
    /// </summary>
    internal TabLeader GetLeader()
    {
        return leader;
    }

    /// <summary>
    /// Indicates whether this is a default tab stop.
    /// </summary>
    internal bool IsDefault()
    {
        return isDefault;
    }

    // Rounds our tab stop's position.
    private static double Round(double value)
    {
        // Goes to units, rounds to an integer, then converts back to the original measure.
        return UnitConverter.FromUnits((int)MathUtil.Round(UnitConverter.ToUnits(value)));
    }
}
