/// <summary>
/// Shifts a color's hue by a stored angle. Resolve converts the color through AngleCalculator, adds
/// the angle's degrees divided by 360 to the hue (90 degrees adds 0.25) and rebuilds the color with
/// the original alpha. Copy gives the new instance the same AngleValue object, not a duplicate of
/// it. Equals requires both angles to be null or IsEqual before deferring to the base class.
/// GetHashCode mixes the Rotation path kind with the angle's value, and SetProperty writes that
/// value through the writer's settings.
/// </summary>
internal sealed class RotationTransform : StyleBase
{
    private AngleValue mAngle = new AngleValue();

    public RotationTransform()
    {
    }

    public override ColorValue Resolve(ColorValue color)
    {
        AngleCalculator calculator = new AngleCalculator(color);
        calculator.SetHue(calculator.GetHue() + GetAngle().GetDegrees() / 360.0);
        return new ColorValue(color.GetAlpha(), calculator.ToColor());
    }

    public override IPathHolder Copy()
    {
        RotationTransform copy = new RotationTransform();
        copy.SetAngle(this.GetAngle());
        return copy;
    }

    public override int GetHashCode()
    {
        ScaleKind kind = GetPath();
        int hash = kind.GetHashCode();
        if (GetAngle() != null)
        {
            hash ^= GetAngle().GetValue().GetHashCode();
        }

        return hash;
    }

    public override bool Equals(object obj)
    {
        RotationTransform other = obj as RotationTransform;
        if (other != null)
        {
            if ((mAngle == null && other.GetAngle() == null) || (mAngle != null && mAngle.IsEqual(other.GetAngle())))
            {
                return base.Equals(obj);
            }
        }

        return false;
    }

    public override void SetProperty(string name, AttributeWriter2 writer)
    {
        writer.GetSettings().WriteElement(string.Format(StringTable.GetString(1247260244), name), new object[] { ErrorMessages3.FormatMessage(name, "Rotation Angle"), GetAngle().GetValue() });
    }

    public override ScaleKind GetPath()
    {
        return ScaleKind.Rotation;
    }

    public AngleValue GetAngle()
    {
        return mAngle;
    }

    public void SetAngle(AngleValue angle)
    {
        mAngle = angle;
    }
}
