/*
 * Wraps an angle as a CSS rotate value. It serializes as rotate(...) around the angle's default
 * form, and it compares and hashes by that angle only.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct RotateDataType : ICssValue3, ICssDataType, IEquatable<ICssDataType>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly AngleValue angle;

    public RotateDataType(AngleValue angle)
    {
        this.angle = angle;
    }

    public AngleValue GetAngle()
    {
        return angle;
    }

    public bool IsSpecial
    {
        get
        {
            return angle.IsSpecial;
        }
    }

    public string SerializeDefault()
    {
        // For an angle that serializes as 45deg, the result is rotate(45deg).
        return "rotate(" + angle.SerializeDefault() + ")";
    }

    public bool IsEqualTo(RotateDataType other)
    {
        return angle.Equals(other.angle);
    }

    public bool Equals(ICssDataType other)
    {
        if (other == null)
        {
            return false;
        }
        // Only a boxed RotateDataType can be equal; another ICssDataType with the same angle is
        // not.
        if (!(other is RotateDataType))
        {
            return false;
        }
        return IsEqualTo((RotateDataType)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is RotateDataType))
        {
            return false;
        }
        return IsEqualTo((RotateDataType)obj);
    }

    public override int GetHashCode()
    {
        // Hashing the angle alone matches IsEqualTo, which compares nothing else.
        return angle.GetHashCode();
    }
}
