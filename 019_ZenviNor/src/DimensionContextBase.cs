/*
 * Reads a dimension object-context record from a DWG stream into contextData. ReadBody reads the
 * common object header and a fixed run of dimension flags, lets the subclass read its own fields
 * through ReadSpecificData, then reads the handle references in ReadTail. ReadCommonData adds the
 * record to the document's object table, and ReadExtraData, which relies on ReadBody having run,
 * resolves the last tail handle to a block record and copies its name into DimStyleName.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal abstract class DimensionContextBase : DwgObjectReader
{
    protected readonly CadAcDbDimensionObjectContextData contextData;
    /// <summary>
    /// Set in ReadBody; when true, ReadTail reads no hard owner handle.
    /// </summary>
    private bool isXDictionaryMissing;
    /// <summary>
    /// Filled by ReadTail; stays 0 when the tail is skipped, which makes ReadExtraData return
    /// early.
    /// </summary>
    private long blockRecordHandle;

    protected DimensionContextBase(CadAcDbDimensionObjectContextData cadObject, AcDbObjectType dwgObjectType, DimensionData streamReader) : base(cadObject, dwgObjectType, streamReader)
    {
        this.contextData = cadObject;
    }

    protected abstract void ReadSpecificData();
    public override void ReadBody()
    {
        long handle = base.GetHandle2();
        this.contextData.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.contextData.XdataContainer);
        base.GetHelpReader().ReadHeaderExtras();
        // This count decides how many reactor handles ReadTail reads.
        this.contextData.Numreactors = base.ReadInt();
        this.isXDictionaryMissing = base.GetHelpReader().ReadXDictionaryMissingFlag();
        this.contextData.StorageFlag = base.GetHelpReader().ReadStorageFlag();
        this.contextData.OverrideFlags = (short?)this.ReadShort();
        this.contextData.IsFlagSet = (bool?)this.ReadBit();
        this.ReadPoint2DInto(this.contextData.TextPosition);
        this.contextData.TextAboveLine = this.ReadBit();
        this.contextData.TextHeight = this.ReadDoubleField();
        this.contextData.UseDefaultTextPosition = this.ReadBit();
        this.contextData.ArrowsOutside = this.ReadBit();
        this.contextData.TextInsideLine = this.ReadBit();
        // TextFit and ToleranceFormat each come from a single bit, stored as short 0 or 1.
        this.contextData.TextFit = (short)(this.ReadBit() ? 1 : 0);
        this.contextData.TextInside = this.ReadBit();
        this.contextData.ToleranceFormat = (short)(this.ReadBit() ? 1 : 0);
        this.contextData.Precision = this.ReadByteValue();
        this.contextData.ToleranceEnabled = this.ReadBit();
        this.contextData.AlternateUnitsEnabled = this.ReadBit();
        this.contextData.ForceLineInside = this.ReadBit();
        // Reading is sequential, so subclass fields lie between these flags and the tail handles.
        this.ReadSpecificData();
        this.ReadTail();
    }

    public override void ReadCommonData(CadDocument2 dwgFile)
    {
        dwgFile.GetObjectTable().Add(this.contextData);
    }

    public override void ReadExtraData(EntityCollection dwgHandleSupplier)
    {
        if (this.blockRecordHandle <= 0)
        {
            return;
        }
        object result = dwgHandleSupplier.FindByHandle(this.blockRecordHandle);
        BlockRecord3 manager = result as BlockRecord3;
        // A handle that resolves to anything other than a BlockRecord3 leaves DimStyleName
        // unchanged.
        if (manager == null)
        {
            return;
        }
        this.contextData.DimStyleName = manager.GetTableObject().BlockName;
    }

    protected override void ReadTail()
    {
        // Skips the whole tail when fewer than 24 remain before the end: with length 100, position
        // 80 exceeds 76 and nothing is read.
        if (base.GetPosition() > base.GetStream().GetLength() - 24)
        {
            return;
        }

        // Handles come in the order soft owner, one per reactor, hard owner if an xdictionary
        // exists, scale, then block record; each is formatted with the same ResourceStrings2
        // format.
        long handle = base.ComputeRelativeHandle(this.ReadObjectRef());
        this.contextData.SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));

        for (int i = 0; i < this.contextData.Numreactors; i++)
        {
            handle = base.ComputeRelativeHandle(this.ReadObjectRef());
            this.contextData.Reactors.Add(handle.ToString(ResourceStrings2.GetString(-923316904)));
        }

        if (!this.isXDictionaryMissing)
        {
            handle = base.ComputeRelativeHandle(this.ReadObjectRef());
            this.contextData.HardOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
        }

        handle = base.ComputeRelativeHandle(this.ReadObjectRef());
        this.contextData.ScaleName = handle.ToString(ResourceStrings2.GetString(-923316904));

        handle = base.ComputeRelativeHandle(this.ReadObjectRef());
        // The final handle is both kept for ReadExtraData and stored as measurement text.
        this.blockRecordHandle = handle;
        this.contextData.SetMeasurementText(handle.ToString(ResourceStrings2.GetString(-923316904)));
    }
}
