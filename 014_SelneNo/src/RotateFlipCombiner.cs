using SelneNo;

/// <summary>
/// Combines <see cref="SelneNo.RotateFlipType"/> rotation and flipping options.
/// </summary>
[ApiAttribute]
internal static class RotateFlipCombiner
{
    /// <summary>
    /// Combines two RotateFlipTypes by adding rotation angles while applying flipping (`XOR`).
    /// </summary>
    /// <param name="first">The first RotateFlipType.</param>
    /// <param name="second">The second RotateFlipType.</param>
    /// <returns>Returns RotateFlipType combining both rotation and flipping options.</returns>
    [ApiAttribute]
    public static RotateFlipType CombineRotateFlip(RotateFlipType first, RotateFlipType second)
    {
        // Both values are treated as the identity here, so the other operand is returned unchanged
        // without passing through RotateFlipSettings.
        if (first == RotateFlipType.RotateNoneFlipNone || first == RotateFlipType.Rotate180FlipXY)
        {
            return second;
        }
        if (second == RotateFlipType.RotateNoneFlipNone || second == RotateFlipType.Rotate180FlipXY)
        {
            return first;
        }
        
        var rFirst = new RotateFlipSettings(first);
        var rSecond = new RotateFlipSettings(second);

        var result = new RotateFlipSettings(RotateFlipType.RotateNoneFlipNone);
        // Angles wrap at 360. For example, 270 + 180 = 450, which gives 90.
        result.SetAngle((rFirst.GetAngle() + rSecond.GetAngle()) % 360);
        // Flips toggle, so a horizontal flip on both sides cancels out to no flip.
        result.SetFlipHorizontal(rFirst.GetFlipHorizontal() ^ rSecond.GetFlipHorizontal());
        result.SetFlipVertical(rFirst.GetFlipVertical() ^ rSecond.GetFlipVertical());

        return result.ToRotateFlipType();
    }
}
