/// <summary>
/// Reads an extended-binary object's body. After the base fields it requires the current token to
/// be ExtendedBinary, then reads two UInt32 values of four bytes each with BitConverter, in machine
/// byte order. It then requires one closing byte equal to 125. If either check fails it throws, and
/// IsMaterialized is set only after both pass.
/// </summary>
internal sealed class PackedObject : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
{
    private uint firstValue;
    private uint secondValue;

    internal uint GetFirstValue()
    {
        return firstValue;
    }

    private void SetFirstValue(uint value)
    {
        firstValue = value;
    }

    internal uint GetSecondValue()
    {
        return secondValue;
    }

    private void SetSecondValue(uint value)
    {
        secondValue = value;
    }

    internal override void ReadFields(WhipReader reader, IWhipDataReader info)
    {
        base.ReadFields(reader, info);
        if (reader.GetTokenKind() != ObjectKind.ExtendedBinary)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923368315));
        }
        SetFirstValue(System.BitConverter.ToUInt32(info.ReadBytes(4), 0));
        SetSecondValue(System.BitConverter.ToUInt32(info.ReadBytes(4), 0));
        byte[] array = info.ReadBytes(1);
        if (array[0] != 125)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923367999));
        }
        IsMaterialized = true;
    }
}
