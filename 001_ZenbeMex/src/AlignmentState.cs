using ZenbeMex.Drawing;

/// <summary>
/// Represents alignment attributes of a shape.
/// * Unmanaged and does not check whether the value changed.
/// </summary>
internal sealed class AlignmentState
{
    private HorizontalAlignment mHorizontalAlignment = HorizontalAlignment.Center;

    public AlignmentState()
    {
    }

    internal AlignmentState Clone()
    {
        // A shallow copy is enough here because the only state is a value-type field.
        return (AlignmentState)MemberwiseClone();
    }

    internal HorizontalAlignment GetAlignment()
    {
        return mHorizontalAlignment;
    }

    internal void SetAlignment(HorizontalAlignment value)
    {
        // Values other than left, center and right are replaced with center.
        switch (value)
        {
            case HorizontalAlignment.Left:
            case HorizontalAlignment.Center:
            case HorizontalAlignment.Right:
                mHorizontalAlignment = value;
                break;
            default:
                mHorizontalAlignment = HorizontalAlignment.Center;
                break;
        }
    }
}
