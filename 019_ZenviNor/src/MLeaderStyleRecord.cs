/*
 * Writes an MLEADERSTYLE object from a CadMLeaderStyleObject into a DWG bit buffer.
 * CollectReferences must run before Close. It fills the handle list, sets Numreactors from the
 * reactor list and clears isSoftOwned when a hard owner is present, and Close writes all three.
 * Close emits the xdata, the reactor count, the owner flag and the style properties in a fixed
 * order, using type defaults for unset nullable values, and ends by writing the collected handles
 * through OnInitialize. Empty virtual hooks let subclasses insert data at set points.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class MLeaderStyleRecord : CadObjectRecord3
{
    private CadMLeaderStyleObject styleObject;
    private readonly List<HandleEntry> handleEntries;
    /// <summary>
    /// Stays true until CollectReferences finds a non-empty hard owner, and Close passes it to the
    /// object reader.
    /// </summary>
    protected bool isSoftOwned;

    public MLeaderStyleRecord(BitWriter5 buffer, CadMLeaderStyleObject cadMLeaderStyleObject, DimensionData dimensionData) : base(AcDbObjectType.MLEADERSTYLE, dimensionData)
    {
        SetBuffer(buffer);
        styleObject = cadMLeaderStyleObject;
        handleEntries = new List<HandleEntry>();
        isSoftOwned = true;
    }

    public CadMLeaderStyleObject GetStyleObject()
    {
        return styleObject;
    }

    public void SetStyleObject(CadMLeaderStyleObject value)
    {
        styleObject = value;
    }

    public override void Close()
    {
        WriteXData(GetStyleObject().XdataContainer);
        // Numreactors here and isSoftOwned on the next line are settled by CollectReferences, so
        // that method must already have run.
        WriteInteger(GetStyleObject().Numreactors);
        GetObjectReader().__n235b4e91d08112807962a08f(isSoftOwned);
        GetObjectReader().__ne7c4a80647f50e22ac669485(GetStyleObject().StorageFlag);
        OnBeforeProperties();
        // Each nullable property falls back to its type default, so unset values are still written
        // and the field sequence never shifts.
        WriteSmallInt(GetStyleObject().LeaderLineType.GetValueOrDefault());
        WriteSmallInt(GetStyleObject().LeaderLineWeight.GetValueOrDefault());
        WriteSmallInt(GetStyleObject().ContentType.GetValueOrDefault());
        WriteInteger(GetStyleObject().PropertyOverrideFlag.GetValueOrDefault());
        WriteDouble(GetStyleObject().ScaleFactor.GetValueOrDefault());
        WriteDouble(GetStyleObject().DoglegLength.GetValueOrDefault());
        WriteSmallInt(GetStyleObject().TextLeftAttachmentType.GetValueOrDefault());
        WriteColor(GetStyleObject().LeadeLineColor.GetValueOrDefault());
        WriteInteger(GetStyleObject().TextColor.GetValueOrDefault());
        WriteFlag(GetStyleObject().EnableLanding.GetValueOrDefault());
        WriteDouble(GetStyleObject().ArrowheadSize.GetValueOrDefault());
        WriteFlag(GetStyleObject().EnableDogleg.GetValueOrDefault());
        WriteDouble(GetStyleObject().BlockContentRotation.GetValueOrDefault());
        WriteString(GetStyleObject().StyleName);
        WriteDouble(GetStyleObject().BlockAttributeWidth.GetValueOrDefault());
        // A null block content name is written as an empty string, while StyleName is passed
        // through unchanged.
        WriteString(GetStyleObject().BlockContentName ?? string.Empty);
        WriteSmallInt(GetStyleObject().TextAngleType.GetValueOrDefault());
        WriteSmallInt(GetStyleObject().TextAlignInIPE.GetValueOrDefault());

        // Both the alignment type and, further down, the annotative flag are written only when the
        // xdata lacks the entry that HasNoXdata looks up.
        if (HasNoXdata())
        {
            WriteSmallInt(GetStyleObject().TextAlignmentType.GetValueOrDefault());
        }

        WriteSmallInt(GetStyleObject().BlockContentConnectionType.GetValueOrDefault());
        WriteColor(GetStyleObject().BlockContentColor.GetValueOrDefault());
        WriteDouble(GetStyleObject().TextHeight.GetValueOrDefault());
        WriteFlag(GetStyleObject().EnableFrameText.GetValueOrDefault());

        if (HasNoXdata())
        {
            WriteFlag(GetStyleObject().EnableAnnotative.GetValueOrDefault());
        }

        WriteDouble(GetStyleObject().LandingGap.GetValueOrDefault());
        WriteColor(GetStyleObject().ArrowheadIndex.GetValueOrDefault());

        // Three separate values share one point: the first segment angle, the second segment
        // angle, then the landing distance.
        WritePoint3D(new Cad3DPoint(
            GetStyleObject().FirstSegmentAngle.GetValueOrDefault(),
            GetStyleObject().SecondSegmentAngle.GetValueOrDefault(), 
            GetStyleObject().LandingDistance.GetValueOrDefault()));

        WriteFlag(GetStyleObject().EnableAnnotationScale.GetValueOrDefault());
        WriteDouble(GetStyleObject().TextWidth.GetValueOrDefault());
        WriteFlag(GetStyleObject().TextDirectionNegative.GetValueOrDefault());
        WriteSmallInt(GetStyleObject().BlockAttributeIndex.GetValueOrDefault());
        WriteDouble(GetStyleObject().ContentScale.GetValueOrDefault());
        WriteFlag(GetStyleObject().EnableOverallScale.GetValueOrDefault());
        WriteFlag(GetStyleObject().EnableUseDefaultContent.GetValueOrDefault());
        WriteDouble(GetStyleObject().OverallScale.GetValueOrDefault());
        // The hooks run after all properties are written, and OnInitialize then writes the
        // collected handles.
        OnLeaderWritten();
        OnContentWritten();
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 references)
    {
        long softOwnerHandle;
        
        // SoftOwner is parsed as hex, so "1F" gives 31 and becomes an offset record; text that
        // does not parse adds an empty code-4 handle instead, so this slot is always filled.
        if (long.TryParse(styleObject.SoftOwner, System.Globalization.NumberStyles.HexNumber, null, out softOwnerHandle))
        {
            handleEntries.Add(CreateOffsetRecord(softOwnerHandle, true, false));
        }
        else
        {
            handleEntries.Add(CreateHexHandleRecord(4, string.Empty));
        }

        // Each reactor id becomes a code-4 handle, and Numreactors is then set to the count.
        foreach (string reactorId in styleObject.Reactors)
        {
            handleEntries.Add(CreateHexHandleRecord(4, reactorId));
        }

        GetStyleObject().Numreactors = styleObject.Reactors.Count;

        // A non-empty hard owner adds a code-3 handle and turns isSoftOwned off.
        if (!string.IsNullOrEmpty(styleObject.HardOwner))
        {
            isSoftOwned = false;
            handleEntries.Add(CreateHexHandleRecord(3, styleObject.HardOwner));
        }

        // The four style references are always appended last, with code 5 and in this order.
        handleEntries.Add(CreateHexHandleRecord(5, GetStyleObject().LeaderLineTypeId));
        handleEntries.Add(CreateHexHandleRecord(5, GetStyleObject().ArrowheadId));
        handleEntries.Add(CreateHexHandleRecord(5, GetStyleObject().LeaderStyleId));
        handleEntries.Add(CreateHexHandleRecord(5, GetStyleObject().BlockContentId));
    }

    public override void WriteString(string value)
    {
        // Every string this record writes goes through WriteStringField.
        WriteStringField(value);
    }

    protected virtual void OnBeforeProperties()
    {
    }

    protected virtual bool HasNoXdata()
    {
        return GetStyleObject().XdataContainer.GetData(ResourceStrings2.GetString(-923302635)) == null;
    }

    protected virtual void OnLeaderWritten()
    {
    }

    protected virtual void OnContentWritten()
    {
    }

    protected override void OnInitialize()
    {
        HandleEntry item = default;

        // Handles are written in the order they were added; the list is never cleared, so each
        // CollectReferences call appends another set.
        foreach (HandleEntry entry in handleEntries)
        {
            item = entry;
            __n93c0563273cdad678246dfe8(item);
        }
    }
}
