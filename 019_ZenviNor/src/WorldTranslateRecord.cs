/// <summary>
/// Holds an EMF+ translate-world-transform record: the x and y offsets plus flag 13 of the record
/// flags. Equality is by value, and the data size is fixed. Two records are equal only if they are
/// of exactly the same type, the base comparison holds and both offsets match. The hash mixes the
/// base hash with both offsets, so equal records hash alike whenever the base hash agrees with the
/// base comparison.
/// </summary>
internal sealed class WorldTranslateRecord : AttributeBase2
{
    private float _offsetX;
    private float _offsetY;

    internal WorldTranslateRecord()
    {
        SetRecordType(EmfPlusRecordType.EmfPlusTranslateWorldTransform);
    }

    internal bool IsEnabledFlag()
    {
        return GetFlag(13);
    }

    internal void SetEnabledFlag(bool value)
    {
        SetFlag(13, value);
    }

    internal float GetOffsetX()
    {
        return _offsetX;
    }

    internal void SetOffsetX(float value)
    {
        _offsetX = value;
    }

    internal float GetOffsetY()
    {
        return _offsetY;
    }

    internal void SetOffsetY(float value)
    {
        _offsetY = value;
    }

    protected bool IsEqualTo(WorldTranslateRecord other)
    {
        if (BaseEquals(other))
        {
            // float.Equals treats NaN as equal to NaN, unlike ==, so records holding NaN offsets
            // can still compare equal.
            if (GetOffsetX().Equals(other.GetOffsetX()))
            {
                return GetOffsetY().Equals(other.GetOffsetY());
            }
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Objects of any other type are rejected before the cast, so the cast that follows cannot
        // fail.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((WorldTranslateRecord)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying by 397 before each XOR makes the X and Y offsets contribute differently, so
        // swapping them usually changes the hash.
        int hash = (base.GetHashCode() * 397 ^ GetOffsetX().GetHashCode()) * 397;
        return hash ^ GetOffsetY().GetHashCode();
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922808757), base.ToString(), IsEnabledFlag(), GetOffsetX(), GetOffsetY());
    }

    internal override int GetDataSize()
    {
        // Two single-precision offsets at 4 bytes each make 8 bytes.
        return 8;
    }
}
