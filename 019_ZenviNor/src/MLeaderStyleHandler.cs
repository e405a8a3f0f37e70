/// <summary>
/// Reads a multileader style from the object stream into the CadMLeaderStyleObject it holds.
/// ReadBody reads the handle, extended data, owner reference, reactor count and flags. It then
/// reads the style fields in strict stream order and calls ReadTail for the object references. Each
/// value's position depends on every read before it, so no step can be reordered or skipped.
/// Subclasses extend the layout through ReadVersionSpecific, HasExtendedData and the two empty
/// style-data hooks. ReadCommonData adds the style object to the document's object table.
/// </summary>
internal class MLeaderStyleHandler : DwgObjectReader
{
    /// <summary>
    /// This is the same object passed to the base constructor. SetStyleObject replaces only this
    /// field.
    /// </summary>
    private ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject styleObject;
    /// <summary>
    /// Set in ReadBody and read in ReadTail. When true, no hard-owner reference is read from the
    /// stream.
    /// </summary>
    protected bool HasHardOwner;

    public MLeaderStyleHandler(ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject cadMLeadebStyleObject, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData dwgReader)
        : base(cadMLeadebStyleObject, objectType, dwgReader)
    {
        styleObject = cadMLeadebStyleObject;
    }

    public ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject GetStyleObject()
    {
        return styleObject;
    }

    public void SetStyleObject(ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject value)
    {
        styleObject = value;
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(GetStyleObject());
    }

    public override void ReadBody()
    {
        long handle = GetHandle2();
        // The handle is stored as uppercase hex with no prefix, so 31 becomes "1F".
        GetStyleObject().ObjectHandle = handle.ToString("X");
        // Extended data must be read before any HasExtendedData call, since that check queries
        // this container.
        ReadExtendedData(GetStyleObject().XdataContainer);
        GetHelpReader().ReadOwnerReference();
        // This count sets how many reactor references ReadTail reads.
        GetStyleObject().Numreactors = ReadInt();
        HasHardOwner = GetHelpReader().ReadHardOwnerFlag();
        GetStyleObject().StorageFlag = GetHelpReader().ReadStorageFlag();
        // Subclass hook at this exact stream position. The base reads nothing here.
        ReadVersionSpecific();
        GetStyleObject().LeaderLineType = new System.Nullable<short>(ReadShort());
        GetStyleObject().LeaderLineWeight = new System.Nullable<short>(ReadShort());
        GetStyleObject().ContentType = new System.Nullable<short>(ReadShort());
        GetStyleObject().PropertyOverrideFlag = new System.Nullable<int>(ReadInt());
        GetStyleObject().ScaleFactor = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().DoglegLength = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().TextLeftAttachmentType = new System.Nullable<short>(ReadShort());
        GetStyleObject().LeadeLineColor = new System.Nullable<int>((int)ReadColorIndex());
        GetStyleObject().TextColor = new System.Nullable<int>(ReadInt());
        GetStyleObject().EnableLanding = new System.Nullable<bool>(ReadBit());
        GetStyleObject().ArrowheadSize = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().EnableDogleg = new System.Nullable<bool>(ReadBit());
        GetStyleObject().BlockContentRotation = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().StyleName = ReadText();
        GetStyleObject().BlockAttributeWidth = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().BlockContentName = ReadText();
        GetStyleObject().TextAngleType = new System.Nullable<short>(ReadShort());
        GetStyleObject().TextAlignInIPE = new System.Nullable<short>(ReadShort());
        // Read only when HasExtendedData is true. In this class, that means the container has no
        // ACAD_ENHANCEDMTEXTSTYLEDATA entry.
        if (HasExtendedData())
        {
            GetStyleObject().TextAlignmentType = new System.Nullable<short>(ReadShort());
        }

        GetStyleObject().BlockContentConnectionType = new System.Nullable<short>(ReadShort());
        GetStyleObject().BlockContentColor = new System.Nullable<int>((int)ReadColorIndex());
        GetStyleObject().TextHeight = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().EnableFrameText = new System.Nullable<bool>(ReadBit());
        if (HasExtendedData())
        {
            GetStyleObject().EnableAnnotative = new System.Nullable<bool>(ReadBit());
        }

        GetStyleObject().LandingGap = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().ArrowheadIndex = new System.Nullable<int>((int)ReadColorIndex());
        // One 3D point holds three fields. X becomes the first segment angle, Y the second segment
        // angle, and the third component the landing distance.
        var point = Read3DPoint();
        GetStyleObject().FirstSegmentAngle = new System.Nullable<double>(point.GetX());
        GetStyleObject().SecondSegmentAngle = new System.Nullable<double>(point.GetY());
        GetStyleObject().LandingDistance = new System.Nullable<double>(point.GetValue());
        GetStyleObject().EnableAnnotationScale = new System.Nullable<bool>(ReadBit());
        GetStyleObject().TextWidth = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().TextDirectionNegative = new System.Nullable<bool>(ReadBit());
        GetStyleObject().BlockAttributeIndex = new System.Nullable<short>(ReadShort());
        GetStyleObject().ContentScale = new System.Nullable<double>(ReadDoubleField());
        GetStyleObject().EnableOverallScale = new System.Nullable<bool>(ReadBit());
        GetStyleObject().EnableUseDefaultContent = new System.Nullable<bool>(ReadBit());
        GetStyleObject().OverallScale = new System.Nullable<double>(ReadDoubleField());
        // Both hooks run after the fixed fields and before the references.
        ReadContentMLeaderStyleData();
        ReadUnknownMLeaderStyleData();
        ReadTail();
    }

    protected override void ReadTail()
    {
        // The tail is skipped when the position is past the length minus 24. With length 100,
        // position 80 returns and leaves every reference unset, while position 76 reads on.
        if (GetPosition() > GetStream().GetLength() - 24L)
        {
            return;
        }

        // Each reference is resolved with ComputeRelativeHandle and stored as hex. The order is
        // soft owner, Numreactors reactors, an optional hard owner, then four ids.
        GetStyleObject().SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        for (var i = 0; i < GetStyleObject().Numreactors; i++)
        {
            GetStyleObject().Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString("X"));
        }

        // The hard owner is present in the stream only when the flag read in ReadBody was false.
        if (!HasHardOwner)
        {
            GetStyleObject().HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        }

        GetStyleObject().LeaderLineTypeId = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        GetStyleObject().ArrowheadId = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        GetStyleObject().LeaderStyleId = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        GetStyleObject().BlockContentId = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
    }

    protected virtual void ReadVersionSpecific()
    {
    }

    protected virtual bool HasExtendedData()
    {
        // Returns true when the named extended-data entry is absent.
        return GetStyleObject().XdataContainer.GetData("ACAD_ENHANCEDMTEXTSTYLEDATA") == null;
    }

    protected virtual void ReadContentMLeaderStyleData()
    {
    }

    protected virtual void ReadUnknownMLeaderStyleData()
    {
    }

    internal override string ReadText()
    {
        // Style and block names are read as labels.
        return ReadLabel();
    }
}
