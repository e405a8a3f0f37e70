/*
 * Reads and writes a dimension-style symbol table as a DWG object. ReadBody reads the handle,
 * extended data and header values, and then ReadTail fills a list of handle references.
 * ReadExtraData resolves the code-4 reference into the table's SoftOwner. ReadCommonData turns the
 * code-2 references into group-code values. The virtual hooks let subclasses add fields at fixed
 * points in the read and write order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.CfbBinaryObjects;
using ZenviNor.FileFormats.Cad.Dwg.CfbBinaryObjects.Tables;
using ZenviNor.FileFormats.Cad.Dwg.CfbBinaryObjects.Tables.AcDbEntities;
using ZenviNor.FileFormats.Cad.Dwg.Entities;
using ZenviNor.FileFormats.Cad.Dwg.Entities.Acds;
using ZenviNor.FileFormats.Cad.Dwg.Headers;
using ZenviNor.FileFormats.Cad.DwgConsts;
using ZenviNor.IO;

internal class DimStyleSymbolTable : DwgObjectReader
{
    private readonly CadDimensionStyleTable styleTable;
    private List<HandleEntry> entries;

    public DimStyleSymbolTable(
      CadDimensionStyleTable obj,
      AcDbObjectType acDbObjectType,
      DimensionData acDbEntityDwg)
      : base(obj, acDbObjectType, acDbEntityDwg)
    {
        this.styleTable = obj;
        SetEntries(new List<HandleEntry>());
    }

    public override void ReadExtraData(EntityCollection document)
    {
        foreach (HandleEntry item in GetEntries())
        {
            if (item.GetCode() != 4)
                continue;
            DwgObjectReader objectById = document.FindByHandle(item.GetHandle());
            // The owner is written as the resolved object's handle in hex, or a resource string
            // when the handle is not found. If there are several code-4 entries, the last one
            // wins.
            this.styleTable.SoftOwner = objectById != null
                ? objectById.GetHandle2().ToString("X")
                : ResourceStrings2.GetString(-923332216);
        }
    }

    public CadDimensionStyleTable GetStyleTable()
    {
        return this.styleTable;
    }

    /// <summary>
    /// The two hooks run around the first integer, so fields added by a subclass must come exactly
    /// at that point in the stream.
    /// </summary>
    public override void ReadBody()
    {
        this.styleTable.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(this.styleTable.XdataContainer);
        WriteExtraBefore();
        ReadInt();
        WriteExtraAfter();
        ReadBit();
        ReadInt();
        ReadTail();
    }

    public override void ReadCommonData(CadDocument2 stream)
    {
        HandleEntry current;
        stream.GetDimensions().CadSymbolTableGroupCodes.Init();
        stream.GetDimensions().CadSymbolTableGroupCodes.ObjectHandle = styleTable.ObjectHandle;
        stream.GetDimensions().CadSymbolTableGroupCodes.SoftOwner = styleTable.SoftOwner;
        stream.GetDimensions().CadSymbolTableGroupCodes.SubClass = ResourceStrings2.GetString(-923302569);
        List<CadCodeValue> cadCodeValueList = new List<CadCodeValue>();
        // Each code-2 reference becomes a group-code 340 value. They are added after a group-code
        // 71 value that holds their count, so three references give 71 = "3" followed by three 340
        // entries.
        foreach (HandleEntry entry in GetEntries())
        {
            current = entry;
            if (current.GetCode() == 2)
                cadCodeValueList.Add(new CadCodeValue((short)340, current.GetHandle().ToString(ResourceStrings2.GetString(-923316904))));
        }
        stream.GetDimensions().CadSymbolTableGroupCodes.SymbolTableParameters.Add(new CadCodeValue((short)71, cadCodeValueList.Count.ToString()));
        foreach (CadCodeValue cadCodeValue in cadCodeValueList)
            stream.GetDimensions().CadSymbolTableGroupCodes.SymbolTableParameters.Add(cadCodeValue);
    }

    public override void Process(BitWriter5 imageOptions)
    {
        reader.WriteXData(styleTable.XdataContainer);
        ReadExtra(imageOptions);
        reader.WriteInteger(0);
        WriteExtra(imageOptions);
        int position = ReadInt();
        reader.WriteInteger(position);
    }

    protected List<HandleEntry> GetEntries()
    {
        return this.entries;
    }

    protected void SetEntries(List<HandleEntry> value)
    {
        this.entries = value;
    }

    protected virtual void WriteExtraBefore()
    {
    }

    protected virtual void WriteExtraAfter()
    {
    }

    /// <summary>
    /// Reads handle references until fewer than 24 bytes remain in the stream, so the last 24 bytes
    /// are never read as references.
    /// </summary>
    protected override void ReadTail()
    {
        int num = 24;
        while (GetPosition() < GetStream().GetLength() - num)
            GetEntries().Add(ReadObjectRef());
    }

    /// <summary>
    /// Writes the references in the order ReadTail read them.
    /// </summary>
    protected override void WriteFields(BitWriter5 imageOptions)
    {
        HandleEntry current = default(HandleEntry);
        foreach (HandleEntry item in GetEntries())
        {
            current = item;
            reader.WriteHandleEntry(current);
        }
    }

    protected virtual void ReadExtra(BitWriter5 imageOptions)
    {
    }

    protected virtual void WriteExtra(BitWriter5 imageOptions)
    {
    }
}
