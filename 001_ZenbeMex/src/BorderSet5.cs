/// <summary>
/// Holds four optional borders and answers questions about them as a set. SetBorder routes each of
/// four key groups to one side and returns false for any other key. GetBorder does the same by name
/// and throws for an unknown name. Visibility, shadow size and style comparisons all go through the
/// side getters, and a null side counts as not visible and as style 0.
/// </summary>
internal sealed class BorderSet5
{
    private ZenbeMex.Border top;
    private ZenbeMex.Border left;
    private ZenbeMex.Border bottom;
    private ZenbeMex.Border right;

    public BorderSet5()
    { }

    internal bool SetBorder(int key, object value)
    {
        switch (key)
        {
            case 1350:
            case 2130:
            case 3110:
            case 4106:
                // The cast throws when value is not a Border; a null value clears the side.
                top = (ZenbeMex.Border)value;
                return true;

            case 1370:
            case 2150:
            case 3130:
            case 4108:
                bottom = (ZenbeMex.Border)value;
                return true;

            case 1360:
            case 2140:
            case 3120:
            case 4107:
                left = (ZenbeMex.Border)value;
                return true;

            case 1380:
            case 2160:
            case 3140:
            case 4109:
                right = (ZenbeMex.Border)value;
                return true;
        }

        return false;
    }

    internal float GetMaxShadowSize()
    {
        // Starting from float.MinValue means the result stays float.MinValue, not 0, when no
        // visible side has a shadow.
        float size = System.Single.MinValue;
        if (IsBorderVisible(GetTop()) && GetTop().Shadow)
        {
            size = System.Math.Max(size, GetTop().fcqe());
        }

        if (IsBorderVisible(GetLeft()) && GetLeft().Shadow)
        {
            size = System.Math.Max(size, GetLeft().fcqe());
        }

        if (IsBorderVisible(GetBottom()) && GetBottom().Shadow)
        {
            size = System.Math.Max(size, GetBottom().fcqe());
        }

        if (IsBorderVisible(GetRight()) && GetRight().Shadow)
        {
            size = System.Math.Max(size, GetRight().fcqe());
        }

        return size;
    }

    /// <summary>
    /// A border counts as visible only when it is non-null, not equal to Border.fcqa, fcqs() is
    /// false and IsVisible is true.
    /// </summary>
    internal static bool IsBorderVisible(ZenbeMex.Border border) => border != null ? !IsNullOrNone(border) && border.IsVisible : false;

    internal static bool IsNullOrNone(ZenbeMex.Border border) => border == null || border.Equals(ZenbeMex.Border.fcqa) || border.fcqs();

    internal ZenbeMex.Border GetBorder(string name)
    {
        if (name == StringTable.cgza(1247104922))
        {
            return GetTop();
        }

        if (name == StringTable.cgza(1247104941))
        {
            return GetLeft();
        }

        if (name == StringTable.cgza(1247259707))
        {
            return GetBottom();
        }

        if (name == StringTable.cgza(1247259727))
        {
            return GetRight();
        }

        throw new System.InvalidOperationException(string.Format(StringTable.cgza(1247330834), name));
    }

    /// <summary>
    /// Compares neighbours in a chain; because equality of the style numbers is transitive, all
    /// four sides share one style when all three checks hold.
    /// </summary>
    internal bool HasUniformBorders() => HasSameStyle(GetTop(), GetLeft()) && HasSameStyle(GetLeft(), GetBottom()) && HasSameStyle(GetBottom(), GetRight());

    private static bool HasSameStyle(ZenbeMex.Border first, ZenbeMex.Border second)
    {
        int firstStyle = first == null ? 0 : (int)first.fcqn();
        int secondStyle = second == null ? 0 : (int)second.fcqn();
        return firstStyle == secondStyle;
    }

    internal ZenbeMex.Border GetTop() => top;

    internal ZenbeMex.Border GetLeft() => left;

    internal ZenbeMex.Border GetBottom() => bottom;

    internal ZenbeMex.Border GetRight() => right;

    /// <summary>
    /// Returns the first non-null side in the order top, left, bottom, right, whether or not it is
    /// visible, or null when all four are null.
    /// </summary>
    internal ZenbeMex.Border GetFirstBorder()
    {
        if (GetTop() != null)
        {
            return GetTop();
        }

        if (GetLeft() != null)
        {
            return GetLeft();
        }

        if (GetBottom() != null)
        {
            return GetBottom();
        }

        if (GetRight() != null)
        {
            return GetRight();
        }

        return null;
    }
}
