/*
 * Holds a WMF record's palette values as 16-bit entries and moves them between the record and its
 * owner's color table. ApplyPaletteToContext sets one color per owner entry, using zero where the
 * array is shorter. ReadPaletteFromContext rebuilds the array at the owner's entry count. Both do
 * nothing when there is no owner or it has no entries. WriteData emits each value as two
 * big-endian bytes.
 */
using SelneNo;

[Configuration(FormatKind.Wmf)]
[Label]
internal sealed class PaletteEntriesRecord : BinaryRecord
{
    #region Output (Read-Only) Fields

    private short[] _entries;

    #endregion

    #region Constructors

    [DefaultConstructor]
    public PaletteEntriesRecord()
    {
        this.SetFlags(1026);
    }

    #endregion

    #region Properties

    [Serialized]
    public short[] PaletteEntries
    {
        get
        {
            return this._entries;
        }
        set
        {
            this._entries = value;
        }
    }

    #endregion

    #region Methods

    public override int GetDataLength()
    {
        // A null array is replaced by one zero entry, so the reported length is 2 and a later
        // WriteData has that entry to write.
        if (this.PaletteEntries == null)
        {
            this.PaletteEntries = new short[1];
            return 2;
        }

        // Two bytes per entry; for example, three entries give 6.
        return this.PaletteEntries.Length * 2;
    }

    public override int GetFixedLength()
    {
        return 5;
    }

    internal void ApplyPaletteToContext()
    {
        if (Owner != null && Owner.GetEntries() != null)
        {
            for (int i = 0; i < Owner.GetEntries().Length; i++)
            {
                short val = i < PaletteEntries.Length ? PaletteEntries[i] : (short)0;
                PsdLayer entry = Owner.GetEntries()[i];
                Owner.GetColorTable().SetColor(entry, val);
            }
        }
    }

    internal void ReadPaletteFromContext()
    {
        if (Owner != null && Owner.GetEntries() != null)
        {
            this.PaletteEntries = new short[Owner.GetEntries().Length];
            for (int i = 0; i < Owner.GetEntries().Length; i++)
            {
                PsdLayer entry = Owner.GetEntries()[i];
                PaletteEntries[i] = Owner.GetColorTable().GetColor(entry);
            }
        }
    }

    protected override void WriteData(StreamContainer streamContainer)
    {
        for (int i = 0; i < PaletteEntries.Length; i++)
        {
            streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt16(PaletteEntries[i]));
        }
    }

    #endregion
}
