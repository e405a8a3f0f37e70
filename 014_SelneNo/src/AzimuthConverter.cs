/*
 * Converts between Azimuth enum members and their text form, with one StringTable key per member.
 * ToString and TryParse use the same key for each member, so text made by ToString parses back to
 * that member if lowering leaves the table string unchanged. Both directions throw
 * ArgumentException for anything outside the eleven handled members or strings.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class AzimuthConverter : EnumConverterBase<Azimuth>
{
    public AzimuthConverter()
    {

    }
    /// <summary>
    /// Each member maps to exactly one key. LeftSide and RightSide use keys different from Left and
    /// Right, so the side forms and the plain forms stay distinct.
    /// </summary>
    public override string ToString(Azimuth value)
    {
        switch (value)
        {
            case Azimuth.LeftSide: return StringTable.GetString(1522926594);
            case Azimuth.FarLeft: return StringTable.GetString(1522926834);
            case Azimuth.Left: return StringTable.GetString(1522928303);
            case Azimuth.CenterLeft: return StringTable.GetString(1522926819);
            case Azimuth.Center: return StringTable.GetString(1522928372);
            case Azimuth.CenterRight: return StringTable.GetString(1522926813);
            case Azimuth.Right: return StringTable.GetString(1522928272);
            case Azimuth.FarRight: return StringTable.GetString(1522926798);
            case Azimuth.RightSide: return StringTable.GetString(1522926782);
            case Azimuth.Leftwards: return StringTable.GetString(1522926761);
            case Azimuth.Rightwards: return StringTable.GetString(1522926745);
        }
        // Reached only for values outside the eleven cases, such as an integer cast to Azimuth.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }

    public override bool TryParse(string value, out Azimuth output)
    {
        // The input is lowered with the current culture's rules before the ordinal == comparisons.
        // A null value fails here with NullReferenceException before any key is looked up.
        string lowered = value.ToLower();
        if (lowered == StringTable.GetString(1522926594))
        {
            output = Azimuth.LeftSide;
            return true;
        }
        if (lowered == StringTable.GetString(1522926834))
        {
            output = Azimuth.FarLeft;
            return true;
        }
        if (lowered == StringTable.GetString(1522928303))
        {
            output = Azimuth.Left;
            return true;
        }
        if (lowered == StringTable.GetString(1522926819))
        {
            output = Azimuth.CenterLeft;
            return true;
        }
        if (lowered == StringTable.GetString(1522928372))
        {
            output = Azimuth.Center;
            return true;
        }
        if (lowered == StringTable.GetString(1522926813))
        {
            output = Azimuth.CenterRight;
            return true;
        }
        if (lowered == StringTable.GetString(1522928272))
        {
            output = Azimuth.Right;
            return true;
        }
        if (lowered == StringTable.GetString(1522926798))
        {
            output = Azimuth.FarRight;
            return true;
        }
        if (lowered == StringTable.GetString(1522926782))
        {
            output = Azimuth.RightSide;
            return true;
        }
        if (lowered == StringTable.GetString(1522926761))
        {
            output = Azimuth.Leftwards;
            return true;
        }
        if (lowered == StringTable.GetString(1522926745))
        {
            output = Azimuth.Rightwards;
            return true;
        }
        // No match throws instead of returning false, so a normal return of this method always
        // yields true.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
