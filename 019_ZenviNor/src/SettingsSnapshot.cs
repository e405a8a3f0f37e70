/*
 * Record that copies the common fields of another EntityRecord2 and adds two names, three unit
 * sizes, an X offset, a payload, a rank and two fields that must stay zero. Equality requires the
 * same runtime type, the base IsEqualTo check and field-by-field equality of the added values. The
 * hash code mixes the base hash with every added field using the multiply-by-397-then-XOR pattern.
 */
using System;

internal sealed class SettingsSnapshot : EntityRecord2
{
    private string primaryName;
    private string secondaryName;
    private uint widthUnits;
    private uint heightUnits;
    private uint depthUnits;
    private uint reservedA;
    private uint offsetX;
    private uint reservedC;
    private ResourceSet payload;
    private short rank;

    /// <summary>
    /// Only the base record's fields are copied. The added fields keep their defaults, meaning null
    /// names, zero numbers and a null payload, until they are set.
    /// </summary>
    internal SettingsSnapshot(EntityRecord2 toClone)
    {
        SetLevel(toClone.GetLevel());
        SetIndex(toClone.GetIndex());
        SetCount(toClone.GetCount());
        SetOffset(toClone.GetOffset());
        SetLength(toClone.GetLength());
        SetFlag(toClone.GetFlag());
        SetMode(toClone.GetMode());
        SetKind(toClone.GetKind());
        SetColor(toClone.GetColor());
        SetLineType(toClone.GetLineType());
        SetWeight(toClone.GetWeight());
        SetStyle(toClone.GetStyle());
        SetExtra(toClone.GetExtra());
        SetLabel(toClone.GetLabel());
    }

    internal string GetPrimaryName() => primaryName;

    internal void SetPrimaryName(string value)
    {
        primaryName = value;
    }

    internal string GetSecondaryName() => secondaryName;

    internal void SetSecondaryName(string value)
    {
        secondaryName = value;
    }

    internal uint GetWidthUnits() => widthUnits;

    internal void SetWidthUnits(uint value)
    {
        widthUnits = value;
    }

    internal uint GetHeightUnits() => heightUnits;

    internal void SetHeightUnits(uint value)
    {
        heightUnits = value;
    }

    internal uint GetDepthUnits() => depthUnits;

    internal void SetDepthUnits(uint value)
    {
        depthUnits = value;
    }

    internal uint GetReservedA() => reservedA;

    internal void SetReservedA(uint value)
    {
        // Any nonzero value throws ArgumentOutOfRangeException, and the stored value is left
        // unchanged.
        if (value != 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923735220));
        }

        reservedA = value;
    }

    internal uint GetOffsetX() => offsetX;

    internal void SetOffsetX(uint value)
    {
        offsetX = value;
    }

    internal uint GetReservedC() => reservedC;

    internal void SetReservedC(uint value)
    {
        // Same zero-only rule as SetReservedA, with its own message.
        if (value != 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923735215));
        }

        reservedC = value;
    }

    internal ResourceSet GetPayload() => payload;

    internal void SetPayload(ResourceSet value)
    {
        payload = value;
    }

    internal short GetRank() => rank;

    internal void SetRank(short value)
    {
        rank = value;
    }

    /// <summary>
    /// String.Equals and static Equals both treat two nulls as equal, so fields left unset on both
    /// sides count as matching.
    /// </summary>
    protected bool MatchesSnapshot(SettingsSnapshot other) => IsEqualTo(other) && string.Equals(primaryName, other.primaryName) && string.Equals(secondaryName, other.secondaryName) && widthUnits == other.widthUnits && heightUnits == other.heightUnits && depthUnits == other.depthUnits && reservedA == other.reservedA && offsetX == other.offsetX && reservedC == other.reservedC && Equals(payload, other.payload) && rank == other.rank;

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Comparing runtime types means an EntityRecord2 of another type is never equal, even when
        // its base fields match.
        return obj.GetType() == GetType() && MatchesSnapshot((SettingsSnapshot)obj);
    }

    /// <summary>
    /// At each step the running value is multiplied by 397 and XORed with the next field, and null
    /// references contribute 0. The uint fields are cast to int, so large values wrap to negatives
    /// but still hash consistently.
    /// </summary>
    public override int GetHashCode() => (((((((((base.GetHashCode() * 397 ^ (primaryName != null ? primaryName.GetHashCode() : 0)) * 397 ^ (secondaryName != null ? secondaryName.GetHashCode() : 0)) * 397 ^ (int)widthUnits) * 397 ^ (int)heightUnits) * 397 ^ (int)depthUnits) * 397 ^ (int)reservedA) * 397 ^ (int)offsetX) * 397 ^ (int)reservedC) * 397 ^ (payload != null ? payload.GetHashCode() : 0)) * 397 ^ rank.GetHashCode();
}
