/// <summary>
/// Reads and writes a history object. ReadBody reads its handle, extended data, reactor count,
/// storage flag, three integers and two bits into the history class's parameter list, then ReadTail
/// collects object references up to 24 bits before the end of the stream. ReadExtraData resolves
/// those references against the entity collection. It adds one handle as a string parameter and
/// takes a soft owner from the first reference that resolves to an AcisDataObject. Process writes
/// the same fields back in the order they were read, and WriteFields emits the collected
/// references; the empty virtual hooks mark points in both sequences where subclasses can add
/// steps.
/// </summary>
internal class AcshHistoryObject : DwgObjectReader
{
    private ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass historyClass;
    /// <summary>
    /// References in stream order; ReadTail fills this list, ReadExtraData searches it and
    /// WriteFields writes it back.
    /// </summary>
    private System.Collections.Generic.List<HandleEntry> entries;

    public AcshHistoryObject(ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass historyClass,
        ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(historyClass, objectType, data)
    {
        this.historyClass = historyClass;
        // Starting with an empty list lets ReadTail append and ReadExtraData search even when no
        // references were read.
        SetEntries(new System.Collections.Generic.List<HandleEntry>());
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        // The filter carries the entity collection, so its MatchesHandle method can serve as the
        // predicate for List.Find.
        var filter = new HandleFilter();
        filter.entities = entities;
        base.ReadExtraData(filter.entities);
        // Find returns the first code-3 entry whose handle is unresolved or resolves to a
        // dictionary or evaluation-graph object; with no such entry the method returns before both
        // the 360 parameter and the soft owner are set.
        var data = GetEntries().Find(filter.MatchesHandle);
        if (data == null)
        {
            return;
        }

        var handleParameter = new ZenviNor.FileFormats.Cad.CadParameters.CadStringParameter(
            ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad360);
        // The handle is formatted with the same resource format string that ReadBody and the soft
        // owner use.
        handleParameter.Value = data.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
        historyClass.AcshHistoryClassParameterList.Add(handleParameter);
        System.Collections.Generic.IEnumerator<HandleEntry> enumerator = GetEntries().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                var handle = ComputeRelativeHandle(enumerator.Current);
                var owner = filter.entities.FindByHandle(handle);
                // Only the first reference resolving to an AcisDataObject counts, and only while
                // no soft owner is set yet; the break stops the search once it is assigned.
                if (owner != null && !historyClass.IsSoftOwnerSet && owner is AcisDataObject)
                {
                    historyClass.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                    break;
                }
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
    }

    public ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass GetHistoryClass()
    {
        return historyClass;
    }

    protected System.Collections.Generic.List<HandleEntry> GetEntries()
    {
        return entries;
    }

    protected void SetEntries(System.Collections.Generic.List<HandleEntry> value)
    {
        entries = value;
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(historyClass);
    }

    public override void ReadBody()
    {
        var handle = GetHandle2();
        historyClass.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(historyClass.XdataContainer);
        WriteOwnerHandles();
        // Process writes the reactor count back at the same position, between the xdata and the
        // storage flag.
        historyClass.Numreactors = ReadInt();
        WriteXdata();
        historyClass.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        var parameter090 = new ZenviNor.FileFormats.Cad.CadParameters.CadIntParameter(ZenviNor.FileFormats
            .Cad.CadEntityAttribute.Cad090);
        parameter090.Value = ReadInt();
        var parameter091 = new ZenviNor.FileFormats.Cad.CadParameters.CadIntParameter(ZenviNor.FileFormats
            .Cad.CadEntityAttribute.Cad091);
        parameter091.Value = ReadInt();
        var parameter092 = new ZenviNor.FileFormats.Cad.CadParameters.CadIntParameter(ZenviNor.FileFormats.Cad
            .CadEntityAttribute.Cad092);
        parameter092.Value = ReadInt();
        // Process finds these by attribute type and casts the result, so the 090, 091 and 092
        // entries must be present before writing.
        historyClass.AcshHistoryClassParameterList.Add(parameter090);
        historyClass.AcshHistoryClassParameterList.Add(parameter091);
        historyClass.AcshHistoryClassParameterList.Add(parameter092);
        var flag280 = new ZenviNor.FileFormats.Cad.CadParameters.CadShortParameter(ZenviNor.FileFormats
            .Cad.CadEntityAttribute.Cad280);
        // The bit becomes a short of 0 or 1; on writing, any nonzero value goes back out as a set
        // flag.
        flag280.Value = System.Convert.ToInt16(ReadBit());
        historyClass.AcshHistoryClassParameterList.Add(flag280);
        var flag281 = new ZenviNor.FileFormats.Cad.CadParameters.CadShortParameter(ZenviNor.FileFormats
            .Cad.CadEntityAttribute.Cad281);
        flag281.Value = System.Convert.ToInt16(ReadBit());
        historyClass.AcshHistoryClassParameterList.Add(flag281);
        WriteHistoryFlags();
        // ReadTail has to run last, because it consumes everything left in the stream as
        // references.
        ReadTail();
    }

    public override void Process(BitWriter5 writer)
    {
        reader.WriteXData(historyClass.XdataContainer);
        PrepareParameters();
        // The reactor count is written where it was read, so the Numreactors value read in is
        // written back.
        reader.WriteInteger(historyClass.Numreactors);
        ApplyParameters();
        // The storage flag is written as false whatever StorageFlag holds after reading.
        GetHelpWriter().__ne7c4a80647f50e22ac669485(false);
        reader.WriteInteger(((ZenviNor.FileFormats.Cad.CadParameters.CadIntParameter)historyClass
                .AcshHistoryClassParameterList.Find(x =>
                x.Type == ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090)).Value);
        reader.WriteInteger(((ZenviNor.FileFormats.Cad.CadParameters.CadIntParameter)historyClass
            .AcshHistoryClassParameterList.Find(x =>
                x.Type == ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091)).Value);
        reader.WriteInteger(((ZenviNor.FileFormats.Cad.CadParameters.CadIntParameter)historyClass
            .AcshHistoryClassParameterList.Find(x =>
                x.Type == ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092)).Value);
        var flag280 = historyClass.AcshHistoryClassParameterList.Find(x =>
            x.Type == ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280);
        reader.WriteFlag(((ZenviNor.FileFormats.Cad.CadParameters.CadShortParameter)flag280).Value != 0);
        var flag281 = historyClass.AcshHistoryClassParameterList.Find(x =>
            x.Type == ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad281);
        reader.WriteFlag(((ZenviNor.FileFormats.Cad.CadParameters.CadShortParameter)flag281).Value != 0);
        PrepareSection();
        WriteFields(writer);
    }

    protected virtual void WriteOwnerHandles()
    {
    }

    protected virtual void WriteHistoryFlags()
    {
    }

    protected virtual void WriteXdata()
    {
    }

    protected override void ReadTail()
    {
        // The loop stops 24 bits short of the stream end: with 1000 bits, references are read
        // while the position is below 976, and nothing is added if the position is already past
        // that.
        while (GetPosition() < GetStream().GetBitLength() - 24)
        {
            GetEntries().Add(ReadObjectRef());
        }
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        HandleEntry entry = null;
        System.Collections.Generic.IEnumerator<HandleEntry> enumerator = GetEntries().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                entry = enumerator.Current;
                // Entries are written in list order, matching the order ReadTail read them.
                reader.__n93c0563273cdad678246dfe8(entry);
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
    }

    protected virtual void PrepareParameters()
    {
    }

    protected virtual void PrepareSection()
    {
    }

    protected virtual void ApplyParameters()
    {
    }

    private sealed class HandleFilter
    {
        public EntityCollection entities;

        internal bool MatchesHandle(HandleEntry entry)
        {
            // Only entries with code 3 can match; an unresolved handle counts as a match as well.
            if (entry.GetCode() != 3)
            {
                return false;
            }

            var found = entities.FindByHandle(entry.GetHandle());
            if (found == null)
            {
                return true;
            }

            return found is CadDictionaryObject || found is EvaluationGraphObject2;
        }
    }
}
