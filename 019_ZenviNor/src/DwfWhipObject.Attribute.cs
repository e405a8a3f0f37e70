using System;
using ZenviNor.FileFormats.Dwf.Whip.Objects;

#pragma warning disable CA1706, CA1711, CA1720, CA1724, CA1819, CA1821, CA1002, CA1031, CA2201
#pragma warning disable RCS1123, RCS1234, RCS1118, RCS1151, RCS1207, RCS1247, IDE0040, SA1400, SA1633, SA1649
#pragma warning disable SA1623, SA1629, SA1116, CS1591, CS1572, CS0419, CS0618, CS1587, MA0048, MA0055, MA0009
#pragma warning disable MA0032, MA0134, MA0160, MA0009

// ReSharper disable CheckNamespace
// ReSharper disable MemberCanBeInternal
// ReSharper disable BuiltInTypeReferenceStyle
// ReSharper disable RedundantCaseLabel

/// <summary>
/// A named attribute and its value, which defines a single property of an opcode.
/// </summary>
internal sealed class DwfStringAttribute2 : DwfWhipAttribute
{
    #region Fields

    private Int32 type;
    private DwfString name;

    #endregion

    #region Properties

    public Int32 GetId()
    {
        return type;
    }

    private void SetId(Int32 value)
    {
        type = value;
    }

    public DwfString GetText()
    {
        return name;
    }

    private void SetText(DwfString value)
    {
        name = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the attribute from the data reader.
    /// </summary>
    /// <param name="reader">The whip reader holding the current opcode.</param>
    /// <param name="data">The data reader positioned at the attribute.</param>
    internal override void ReadData(WhipReader reader, IWhipDataReader data)
    {
        base.ReadData(reader, data);

        // The token kind chooses the layout: an extended opcode holds an id plus a string, and a
        // binary opcode holds only an id whose width depends on the tag.
        switch (reader.GetTokenKind())
        {
            case ObjectKind.Extended:
                {
                    // The id is read before the string, which matches the order of the fields in
                    // the data.
                    this.SetId(data.ReadId());
                    this.SetText(new DwfString());
                    this.GetText().Materialize(data);
                    // The reader state is written back after the string so the following reads
                    // pick up after this attribute.
                    reader.WriteTo(data);

                    break;
                }
            case ObjectKind.Binary:
                {
                    // Tag 'N' carries a 4-byte id and 'n' a 2-byte id; both are decoded unsigned
                    // through ReadVariableInt.
                    if (reader.GetTag()[0] == 'N')
                    {
                        var size = data.ReadBytes(4);
                        this.SetId(ByteConverter3.ReadVariableInt(size, false));
                    }
                    else if (reader.GetTag()[0] == 'n')
                    {
                        var size = data.ReadBytes(2);
                        this.SetId(ByteConverter3.ReadVariableInt(size, false));
                    }
                    else if (reader.GetTag()[0] == Convert.ToChar(value: 14))
                    {
                    }
                    else
                    {
                        throw new System.Exception(ResourceStrings2.GetString(-923369019));
                    }

                    break;
                }

            default:
                throw new System.Exception(ResourceStrings2.GetString(-923369019));
        }

        // Reached only after a recognised layout; every other tag or kind throws before this line.
        IsMaterialized = true;
    }

    #endregion
}
