/*
 * A binary record carrying two ushort values alongside the inherited revision, format and
 * extension. WriteBody writes all five in a fixed order. Equals compares all five under an exact
 * runtime type match, while GetHashCode uses only the two ushorts, so equal records still hash
 * alike.
 */
using System.IO;
using System.Text;

internal sealed class UShortPair3 : BinaryRecord13
{
    private ushort firstValue;

    private ushort secondValue;

    internal ushort GetFirstValue()
    {
        return firstValue;
    }

    internal void SetFirstValue(ushort value)
    {
        firstValue = value;
    }

    internal ushort GetSecondValue()
    {
        return secondValue;
    }

    internal void SetSecondValue(ushort value)
    {
        secondValue = value;
    }

    /// <summary>
    /// The order is revision, first, second, format, then extension narrowed to ushort, and
    /// BinaryWriter writes multi-byte values little-endian.
    /// </summary>
    internal override void WriteBody(BinaryWriter writer)
    {
        writer.Write(GetRevision());
        writer.Write(firstValue);
        writer.Write(secondValue);
        writer.Write(GetFormat());
        writer.Write((ushort)GetExtension());
    }

    public override string ToString()
    {
        var text = ResourceStrings2.GetString(-922805615);
        return string.Format(text, base.ToString(), firstValue, secondValue);
    }

    protected bool EqualsCore(UShortPair3 pair)
    {
        if (firstValue == pair.firstValue && secondValue == pair.secondValue && GetFormat() == pair.GetFormat() && GetExtension() == pair.GetExtension())
        {
            return GetRevision() == pair.GetRevision();
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((UShortPair3)obj);
    }

    public override int GetHashCode()
    {
        // For first 1 and second 2: 1*397 ^ 2 = 399.
        return firstValue.GetHashCode() * 397 ^ secondValue.GetHashCode();
    }
}
