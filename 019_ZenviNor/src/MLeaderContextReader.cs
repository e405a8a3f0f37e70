/*
 * Fills a CadAcDbMLeaderObjectContextData record from a DWG object stream in strict field order.
 * ReadBody reads the common header and the nested leader lines with their vertices, segments,
 * point lists and pair groups. It then reads shared sizes and styles, then one of two field blocks
 * chosen by a stored bit, and ends with ReadTail. ReadTail reads owner, reactor, scale and style
 * handles as hex strings. Empty virtual hooks fire after each segment, after each leader line,
 * after the body and, during the tail, for each segment again, so subclasses can act on the data
 * as it arrives.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class MLeaderContextReader : DwgObjectReader
{
    protected readonly CadAcDbMLeaderObjectContextData _mleader;
    /// <summary>
    /// Holds the result of ReadXDictionaryMissingFlag; when it is false, ReadTail reads one extra
    /// handle into HardOwner.
    /// </summary>
    bool _hasHardOwner;

    public MLeaderContextReader(CadAcDbMLeaderObjectContextData entity, AcDbObjectType acDbObjectType, DimensionData export):base(entity, acDbObjectType, export)
    {
        _mleader = entity;
    }

    public override void ReadBody()
    {
        // Handles are stored as uppercase hex text, so 255 becomes "FF".
        long h = GetHandle2();
        _mleader.ObjectHandle = h.ToString("X");
        ReadExtendedData(_mleader.XdataContainer);
        GetHelpReader().ReadBeforeFields();
        // The reactor count read here sets how many reactor handles ReadTail reads later.
        _mleader.Numreactors = ReadInt();
        _hasHardOwner = GetHelpReader().ReadXDictionaryMissingFlag();
        _mleader.StorageFlag = GetHelpReader().GetStorageFlag();
        _mleader.OverrideFlags = ReadShort();
        _mleader.IsFlagSet = ReadBit();
        // Each count read from the stream drives exactly that many nested reads. A leader line is
        // added to the list before its fields are read.
        int leaderLineCount = ReadInt();
        for (int index = 0; index < leaderLineCount; ++index)
        {
            var leaderLine = new CadEntityData2();
            _mleader.GetLeaderLines().Add(leaderLine);
            leaderLine.SetIsClosed(ReadBit());
            leaderLine.SetIsFilled(ReadBit());
            Read3DPointInto(leaderLine.GetOrigin());
            Read3DPointInto(leaderLine.GetNormal());
            int vertexCount = ReadInt();
            for (int index2 = 0; index2 < vertexCount; ++index2)
            {
                var vertex = new EntityPointPair();
                Read3DPointInto(vertex.GetPrimaryPoint());
                Read3DPointInto(vertex.GetSecondaryPoint());
                leaderLine.GetVertices().Add(vertex);
            }
            leaderLine.SetCount(ReadInt());
            leaderLine.SetWeight(ReadDoubleField());
            int segmentCount = ReadInt();
            for (int index3 = 0; index3 < segmentCount; ++index3)
            {
                var segment = new EntityState2();
                leaderLine.GetSegments().Add(segment);
                int pointCount = ReadInt();
                for (int index4 = 0; index4 < pointCount; ++index4)
                {
                    var point = new Cad3DPoint();
                    Read3DPointInto(point);
                    segment.GetPoints().Add(point);
                }
                int groupCount = ReadInt();
                for (int index5 = 0; index5 < groupCount; ++index5)
                {
                    var group = new ItemGroup3();
                    segment.GetEntries().Add(group);
                    group.SetSequenceNumber(ReadInt());
                    int pairCount = ReadInt();
                    for (int index6 = 0; index6 < pairCount; ++index6)
                    {
                        var pair = new EntityPointPair();
                        Read3DPointInto(pair.GetPrimaryPoint());
                        Read3DPointInto(pair.GetSecondaryPoint());
                        group.GetEntries().Add(pair);
                    }
                }
                segment.SetSequence(ReadInt());
                // Called once the segment's points, groups and sequence number have all been read.
                OnLeaderRead(segment);
            }
            OnContextRead(leaderLine);
        }

        _mleader.SetArrowheadSize(ReadDoubleField());
        Read3DPointInto(_mleader.GetContentBasePosition());
        _mleader.SetDoglegLength(ReadDoubleField());
        _mleader.SetLandingGap(ReadDoubleField());
        _mleader.SetTextHeight(ReadDoubleField());
        _mleader.SetArrowheadType(ReadShort());
        _mleader.SetLeaderLineTypeIndex(ReadShort());
        _mleader.SetLeaderLineColorIndex(ReadShort());
        _mleader.SetLeaderLineWeight(ReadShort());
        _mleader.SetTextAlwaysLeft(ReadBit());
        // The bit stored above picks between two field layouts. The same bit later decides which
        // trailing handle ReadTail reads.
        if (_mleader.GetTextAlwaysLeft())
        {
            _mleader.SetTextLabel(ReadText());
            Read3DPointInto(_mleader.GetTextLocation());
            Read3DPointInto(_mleader.GetBlockContentPosition());
            Read3DPointInto(_mleader.GetBlockContentNormal());
            _mleader.SetBlockScaleX(ReadDoubleField());
            _mleader.SetBlockScaleY(ReadDoubleField());
            _mleader.SetBlockScaleZ(ReadDoubleField());
            _mleader.SetBlockRotationAngle(ReadDoubleField());
            _mleader.SetBlockConnectionType(ReadShort());
            _mleader.SetContentType(ReadColorIndex());
            _mleader.SetTextAttachmentType(ReadShort());
            _mleader.SetTextAttachmentDirection(ReadShort());
            _mleader.SetTextAttachmentPoint(ReadColorIndex());
            _mleader.SetTextRotation(ReadDoubleField());
            _mleader.SetTextColorIndex(ReadInt());
            _mleader.SetEnableLanding(ReadBit());
            _mleader.SetEnableDogleg(ReadBit());
            _mleader.SetTextAngleType(ReadShort());
            _mleader.SetTextIsDefault(ReadBit());
            _mleader.SetTextWidth(ReadDoubleField());
            _mleader.SetScaleFactor(ReadDoubleField());
            _mleader.SetEnableAnnotationScale(ReadBit());
            int dashCount = ReadInt();
            for (int index = 0; index < dashCount; ++index)
            {
                _mleader.GetDashLengths().Add(ReadDoubleField());
            }
            _mleader.SetHasTextFrame(ReadBit());
            _mleader.SetShowBorder(ReadBit());
        }
        else
        {
            // When this bit is clear, nothing more is read before the shared trailing points.
            _mleader.SetShowConnection(ReadBit());
            if (_mleader.GetShowConnection())
            {
                Read3DPointInto(_mleader.GetBlockContentOffset());
                Read3DPointInto(_mleader.GetLeaderTailPosition());
                Read3DPointInto(_mleader.GetLeaderHeadPosition());
                _mleader.SetLeaderArrowheadRotation(ReadDoubleField());
                _mleader.SetArrowheadStyle(ReadColorIndex());
                // Exactly 16 doubles follow; no count for them is read from the stream.
                for (int index = 0; index < 16; ++index)
                {
                    _mleader.GetBreakSizes().Add(ReadDoubleField());
                }
            }
        }
        Read3DPointInto(_mleader.GetTextDirectionPoint());
        Read3DPointInto(_mleader.GetTextNormal());
        Read3DPointInto(_mleader.GetLeaderBasePoint());
        _mleader.SetIsOverride(ReadBit());
        // This hook runs before ReadTail, so the handle fields are not yet set when it fires.
        OnReadCompleted();
        ReadTail();
    }

    /// <summary>
    /// Adds the record to the document's object table; nothing here checks for an existing entry.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(_mleader);
    }

    protected virtual void OnLeaderRead(EntityState2 leader)
    {
    }

    protected virtual void OnContextRead(CadEntityData2 leaderLine)
    {
    }

    protected virtual void OnReadCompleted()
    {
    }

    protected virtual void OnLeaderFinalize(EntityState2 leader)
    {
    }

    /// <summary>
    /// Reads the trailing handles in a fixed order: soft owner, reactors, hard owner when needed,
    /// scale, then one text style or description handle.
    /// </summary>
    protected override void ReadTail()
    {
        // When the position is more than 24 short of the stream length, no handles are read and
        // OnLeaderFinalize never runs.
        if (GetPosition() > GetStream().GetLength() - 24L)
        {
            return;
        }
        _mleader.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        for (int index = 0; index < _mleader.Numreactors; ++index)
        {
            _mleader.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString("X"));
        }

        if (!_hasHardOwner)
            _mleader.HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        _mleader.ScaleName = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        // Runs after the owner and scale handles and before the last style handle, once for each
        // segment of every leader line.
        foreach (var leaderLine in _mleader.GetLeaderLines())
        foreach (var leader in leaderLine.GetSegments())
            OnLeaderFinalize(leader);
        if (_mleader.GetTextAlwaysLeft())
        {
            _mleader.SetTextStyleName(ComputeRelativeHandle(ReadObjectRef()).ToString("X"));
            return;
        }
        // If neither bit was set, no final handle is read.
        if (_mleader.GetShowConnection())
            _mleader.SetDescriptionText(ComputeRelativeHandle(ReadObjectRef()).ToString("X"));
    }
}
