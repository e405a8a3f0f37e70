/*
 * Reads a line type table record into a CadLineTypeTableObject and registers it in the document
 * under its lower-cased name. ReadBody reads the handle, extended data, reactor count, link flag,
 * name text and flags. ShouldReadChildren then reads the description, pattern length, alignment,
 * each pattern element and the text area. ReadTail finally reads the owner, reactor, hard-owner,
 * xref and per-element style handles, in that order. The reactor count and the no-links flag saved
 * by ReadBody decide how many handles ReadTail reads.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class LineTypeRecord : CadOwnedObjectEntry
{
    private readonly CadLineTypeTableObject lineType;

    /// <summary>
    /// Set in ReadBody and used in ReadTail: when true, no hard owner handle is read.
    /// </summary>
    protected bool hasNoLinks;

    public LineTypeRecord(CadLineTypeTableObject CadFile, AcDbObjectType ObjectType, DimensionData data)
        : base(CadFile, ObjectType, data)
    {
        lineType = CadFile;
    }

    public CadLineTypeTableObject GetLineType()
    {
        return lineType;
    }

    public override void ReadBody()
    {
        CadOwnedObjectBase cadOwnedObjectBase = GetOwnerObject2();
        long num = GetHandle2();
        // Stored with the same format string that ReadTail uses for every other handle.
        cadOwnedObjectBase.ObjectHandle = num.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(GetOwnerObject2().XdataContainer);
        GetHelpReader().ReadPreamble();
        // Kept on the line type because ReadTail reads exactly this many reactor handles.
        lineType.Numreactors = ReadReactorCount();
        hasNoLinks = GetHelpReader().ReadNoLinks();
        TextValue = ReadText();
        Flag64 = ReadBit();
        ReadAlignmentCode();
        XrefDependent = ReadXrefDependent();
        // The ShouldReadChildren here reads the rest of the data section and always returns true,
        // so ReadTail runs.
        if (ShouldReadChildren())
        {
            ReadTail();
        }
    }

    public override bool ShouldReadChildren()
    {
        // The name is the text ReadBody read just before this call.
        GetLineType().Name = GetTextValue();
        GetLineType().Description = ReadText();
        GetLineType().PatternLength = ReadDoubleField();
        GetLineType().AlignmentCode = ReadByteValue();
        GetLineType().NumberOfLinetypeElements = ReadByteValue();
        for (int i = 0; i < GetLineType().NumberOfLinetypeElements; i++)
        {
            CadLineTypeTableElement cadLineTypeTableElement = new CadLineTypeTableElement();
            cadLineTypeTableElement.DashDotLength = ReadDoubleField();
            cadLineTypeTableElement.ShapeNumber = ReadShort();
            cadLineTypeTableElement.Offset.X = ReadDouble();
            cadLineTypeTableElement.Offset.Y = ReadDouble();
            cadLineTypeTableElement.Scale = ReadDoubleField();
            cadLineTypeTableElement.RotationAngle = ReadDoubleField();
            cadLineTypeTableElement.ShapeFlag = (CadLineTypeShapeFlag)ReadShort();
            GetLineType().LineTypeElements.Add(cadLineTypeTableElement);
            // Every element value is also appended to a parallel per-field list, so index i in
            // each list refers to the same element.
            GetLineType().DashDotLength.Add(cadLineTypeTableElement.DashDotLength);
            GetLineType().ShapeNumber.Add(cadLineTypeTableElement.ShapeNumber);
            GetLineType().OffsetX.Add(cadLineTypeTableElement.Offset.X);
            GetLineType().OffsetY.Add(cadLineTypeTableElement.Offset.Y);
            GetLineType().Scale.Add(cadLineTypeTableElement.Scale);
            GetLineType().RotationAngle.Add(cadLineTypeTableElement.RotationAngle);
            // Only the low three bits of the shape flag are kept; for example, a flag of 10 stores
            // 2.
            GetLineType().LineTypeElement.Add((short)((short)cadLineTypeTableElement.ShapeFlag & 7));
        }
        ReadTextElements();
        return true;
    }

    protected override void ReadTail()
    {
        // Returns with no handles read when fewer than 24 units remain before the stream end,
        // leaving the owner, reactor and style handles unset.
        if (GetPosition() > GetStream().GetLength() - 24)
        {
            return;
        }
        GetLineType().SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        for (int num = 0; num < GetLineType().Numreactors; num++)
        {
            GetLineType().Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
        if (!hasNoLinks)
        {
            GetLineType().HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        }
        GetLineType().XRefBlockHandle = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        // One style handle per pattern element, in the order the elements were read.
        foreach (CadLineTypeTableElement lineTypeElement in GetLineType().LineTypeElements)
        {
            HandleEntry handleEntry = ReadObjectRef();
            lineTypeElement.StyleHandle = ComputeRelativeHandle(handleEntry).ToString(ResourceStrings2.GetString(-923316904));
            // The raw handle goes into StyleReference only when it is nonzero; the resolved handle
            // is stored on the element either way.
            if (handleEntry.GetHandle() > 0)
            {
                GetLineType().StyleReference.Add(handleEntry.GetHandle().ToString(ResourceStrings2.GetString(-923316904)));
            }
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        // Keyed by the name lower-cased with the current culture, so names that differ only in
        // case share one key.
        document.GetLineTypes().Add(GetTextValue().ToLower(), GetLineType());
    }

    protected override string GetHandleString()
    {
        return GetLineType().Name;
    }

    /// <summary>
    /// Virtual so a subclass can read this field differently; ReadBody discards the value returned.
    /// </summary>
    protected virtual short ReadAlignmentCode()
    {
        return ReadShort();
    }

    protected virtual bool ReadXrefDependent()
    {
        return ReadBit();
    }

    protected virtual void ReadTextElements()
    {
        // Reads 256 bytes of packed text from the current bit position, then advances by 2048,
        // which is 256 times 8, keeping the position in bits.
        byte[] bytes = ByteConverter.ReadBytesFromBits(GetStream(), GetPosition(), 256);
        SetPosition(GetPosition() + 2048);
        foreach (CadLineTypeTableElement lineTypeElement in GetLineType().LineTypeElements)
        {
            // Only elements flagged as text get a string, decoded at the offset given by their
            // shape number; empty results are left out of TextStrings.
            if ((lineTypeElement.ShapeFlag & CadLineTypeShapeFlag.IsText) == CadLineTypeShapeFlag.IsText)
            {
                short shapeNumber = lineTypeElement.ShapeNumber;
                lineTypeElement.Text = ByteConverter.DecodeString(bytes, shapeNumber, GetEncoding().GetStyle());
                if (!string.IsNullOrEmpty(lineTypeElement.Text))
                {
                    GetLineType().TextStrings.Add(lineTypeElement.Text);
                }
            }
        }
    }
}
