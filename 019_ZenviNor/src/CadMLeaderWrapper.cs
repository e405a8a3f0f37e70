/*
 * Reads a multileader entity from the object stream. The constructor builds a context reader for
 * the given version. HasExtendedData lends that reader the current stream and position so it can
 * read the context block, takes the position back, and then reads the default text and the
 * leader's own fields in a fixed order. The virtual hooks around this sequence are empty or
 * minimal here, so derived readers can insert steps or change them. After the body is read,
 * ReadExtraData turns code-5 handle references into block, style and line type ids.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Helpers;
internal class CadMLeaderWrapper : CadEntityHandler2
{
    protected CadMLeader leaderObject;

    /// <summary>
    /// Built once in the constructor; it touches the stream only while HasExtendedData has handed
    /// it the stream and position.
    /// </summary>
    private ContextDataReader contextReader;

    public CadMLeaderWrapper(CadMLeader baseEntity, AcDbObjectType objectType, DimensionData versionReference)
        : base(baseEntity, objectType, versionReference)
    {
        leaderObject = baseEntity;
        contextReader = DwgObjectReaderFactory.CreateFactory(versionReference).CreateAcDbObjectContext(baseEntity, versionReference);
    }

    protected CadMLeader GetLeader()
    {
        return leaderObject;
    }

    protected void SetLeader(CadMLeader value)
    {
        leaderObject = value;
    }

    public override bool HasExtendedData()
    {
        PrepareContext();

        // The context reader must start exactly where this reader stands, and this reader must
        // resume where it stopped, or context bytes would be read again as leader fields.
        contextReader.SetStream(GetStream());
        contextReader.SetPosition(GetPosition());
        contextReader.ReadBody();
        SetPosition(contextReader.GetPosition());
        leaderObject.ContextData.DefaultText = ReadText();

        ApplyLeaderProperties();
        return true;
    }

    protected virtual void ApplyLeaderProperties()
    {
        // Each call consumes the next field, so this order must match the stream; moving one line
        // shifts every later value.
        leaderObject.PropertyOverrideFlag = ReadInt();
        leaderObject.LeaderType = ReadShort();
        leaderObject.LeaderLineColor = ReadColorIndex();
        leaderObject.LeaderLineWeight = (short)ReadInt();
        leaderObject.EnableLanding = ReadBit();
        leaderObject.EnableDogleg = ReadBit();
        leaderObject.DoglegLength = ReadDoubleField();
        leaderObject.ArrowheadSize = ReadDoubleField();
        leaderObject.ContentType = ReadShort();
        leaderObject.TextLeftAttachmentType = ReadShort();
        leaderObject.TextRightAttachmentType = ReadShort();
        leaderObject.TextAngleType = ReadShort();
        leaderObject.TextAlignmentType = ReadShort();
        leaderObject.TextColor = ReadColorIndex();
        leaderObject.EnableFrameText = ReadBit();
        leaderObject.BlockContentColor = ReadColorIndex();
        Read3DPointInto(leaderObject.BlockContentScale);
        leaderObject.BlockContentRotation = AngleConverter.RadiansToDegrees(ReadDoubleField());
        leaderObject.BlockContentConnectionType = ReadShort();
        leaderObject.EnableAnnotationScale = ReadBit();

        ReadArrowheadIndices();
        // Block attribute count; each entry is appended to Blocks, and a zero count reads nothing
        // here.
        int count = ReadInt();
        for(int iteration = 0; iteration < count; ++iteration)
        {
            // SetColorIndex(0) runs once, just before the first block, and not at all when there
            // are no blocks.
            if(0 == iteration)
            {
                SetColorIndex(0);
            }
            var block = new CadMLeaderBlock();
            block.BlockAttributeTextString = ReadText();
            block.BlockAttributeIndex = ReadShort();
            block.BlockAttributeWidth = ReadDoubleField();
            leaderObject.Blocks.Add(block);
        }

        leaderObject.TextDirectionNegative = ReadBit();
        leaderObject.TextAlignInIpe = ReadShort();
        leaderObject.TextAttachmentPoint = ReadShort();
        leaderObject.TextHeight = ReadDoubleField();
        ReadLeaderExtension();
        ReadAdditionalProperties();
    }

    public override void ReadExtraData(EntityCollection obj)
    {
        base.ReadExtraData(obj);

        HandleEntry template;
        // Only code-5 references with a non-zero handle are resolved. Each one is tried as a block
        // record, text style, line type and leader style, and every cast that succeeds sets its
        // id, so a later handle of the same kind overwrites an earlier one.
        foreach(var handle in GetReferences())
        {
            template = handle;
            if(5 != template.GetCode())
            {
                continue;
            }
            if(0 != template.GetHandle())
            {
                var arrowObj1 = obj.FindByHandle(template.GetHandle()) as BlockRecord3;
                var contextTextstyle = obj.FindByHandle(template.GetHandle()) as TextStyleRecord2;
                var leaderLinetype = obj.FindByHandle(template.GetHandle()) as LineTypeRecord;
                var leaderStyle = obj.FindByHandle(template.GetHandle()) as MLeaderStyleHandler;
                if(null != arrowObj1)
                {
                    leaderObject.ArrowHeadId1 = arrowObj1.GetTableObject().ObjectHandle;
                }
                if(null != contextTextstyle)
                {
                    leaderObject.ContextData.TextStyleID = contextTextstyle.GetStyle().ObjectHandle;
                }
                if(null != leaderLinetype)
                {
                    leaderObject.LeaderLineTypeID = leaderLinetype.GetLineType().ObjectHandle;
                }
                if(null != leaderStyle)
                {
                    leaderObject.LeaderStyleId = leaderStyle.GetStyleObject().ObjectHandle;
                }
            }
        }
    }

    protected virtual void PrepareContext()
    {
    }

    protected virtual void ReadArrowheadIndices()
    {
        // Each bit read is stored as 1 or 0 in ArrowheadIndex, so after the loop it holds the last
        // bit; a zero count reads no bits.
        int count = ReadInt();
        for(int iteration = 0; iteration < count; ++iteration)
        {
            leaderObject.ArrowheadIndex = (ReadBit() ? 1 : 0);
        }
    }

    protected virtual void ReadLeaderExtension()
    {
    }

    protected virtual void ReadAdditionalProperties()
    {
    }

    public override void ReadBody()
    {
        // Runs before the base body read; by default it clears the buffer.
        PrepareBody();

        base.ReadBody();
    }

    protected virtual void PrepareBody()
    {
        ClearBuffer();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    protected override void ReadTail()
    {
        // The stream is moved to the owner handle before the base tail read.
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
