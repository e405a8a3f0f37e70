/*
 * Extends a ValueSequence with a kind byte and an angle, and formats itself for display by
 * describing its direction ahead of the base sequence text. Both equality operators and both
 * Equals overloads route to AreEqual.
 */
using System;

internal sealed partial class PositionValue2 : ValueSequence, IEquatable<PositionValue2>, IDisplayable, IPositionable
{
    internal enum PositionKind : byte
    {
        /// <summary>
        /// Used when unspecified.
        /// </summary>
        NotSpecified,

        /// <summary>
        /// Moving towards a corner.
        /// </summary>
        Corner,

        /// <summary>
        /// Moving towards a side.
        /// </summary>
        Side,

        /// <summary>
        /// Moving in an angle.
        /// </summary>
        Angle,
    }

    private byte kind;

    private AngleConverter angle;

    /// <summary>
    /// The two CssValue2 arguments go straight to the ValueSequence base constructor.
    /// </summary>
    private PositionValue2(byte kind, AngleConverter angle, CssValue2 internationalCode, CssValue2 dictionaryCode)
        : base(internationalCode, dictionaryCode)
    {
        this.kind = kind;
        this.angle = angle;
    }

    public override string ToString()
    {
        string dType;
        // Angle prints the angle followed by a looked-up suffix. Corner and Side put a looked-up
        // prefix before the corner name or the lowercased side name. Any other kind, including
        // NotSpecified, adds nothing.
        if (this.GetKind() == PositionKind.Angle)
        {
            dType = this.angle.ToString() + StringTable.Lookup(678439662);
        }
        else if (this.GetKind() == PositionKind.Corner)
        {
            dType = StringTable.Lookup(678480732) + this.GetCornerName(this.GetCorner()) + StringTable.Lookup(678439662);
        }
        else if (this.GetKind() == PositionKind.Side)
        {
            dType = StringTable.Lookup(678480732) + this.GetSide().ToString().ToLowerInvariant() + StringTable.Lookup(678439662);
        }
        else
        {
            dType = string.Empty;
        }

        // One format string joins Count(), the direction text and the base ToString.
        return string.Format(StringTable.Lookup(678480554), this.Count(), dType, base.ToString());
    }

    public static bool operator ==(PositionValue2 sym1, PositionValue2 sym2) =>
        AreEqual(sym1, sym2);

    public static bool operator !=(PositionValue2 sym1, PositionValue2 sym2) =>
        !AreEqual(sym1, sym2);

    public bool Equals(PositionValue2 other)
        => AreEqual(this, other);

    public override bool Equals(object other)
        => AreEqual(this, other);
}
