/// <summary>
/// Reads and writes the DWG line type table object and carries its data into the document. ReadBody
/// sets the handle, reads xdata and two integers, then ReadTail collects object references.
/// ReadExtraData resolves those references against all loaded objects: code 4 sets the table's soft
/// owner, and code 2 collects line type names. ReadCommonData then copies the handle, the soft
/// owner and the names into the document's line type table. Process writes the fields back in the
/// same order ReadBody reads them.
/// </summary>
internal class LineTypeTableLoader : DwgObjectReader
{
    private global::ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject lineTypeTable;

    private global::System.Collections.Generic.List<global::HandleEntry> pendingObjects;

    /// <summary>
    /// Holds the names of referenced line type records, in reference order, and is handed to the
    /// document as fnoh.
    /// </summary>
    protected global::System.Collections.Generic.List<string> referencedNames = new global::System.Collections.Generic.List<string>();

    public LineTypeTableLoader(global::ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject obj, global::ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType type, global::DimensionData hParameters)
        : base(obj, type, hParameters)
    {
        lineTypeTable = obj;
        SetPendingObjects(new global::System.Collections.Generic.List<global::HandleEntry>());
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override void ReadExtraData(global::EntityCollection objects)
    {
        foreach (global::HandleEntry item in GetPendingObjects())
        {
            // For code 4, the found object's handle is written as uppercase hexadecimal (0x1A
            // becomes "1A"). A resource string is used when no object has that handle.
            if (item.GetCode() == 4)
            {
                global::DwgObjectReader owner = objects.FindByHandle(item.GetHandle());
                string softOwner;
                if (owner != null)
                {
                    softOwner = owner.GetHandle2().ToString("X");
                }
                else
                {
                    softOwner = global::ResourceStrings2.GetString(-923332216);
                }

                lineTypeTable.SoftOwner = softOwner;
            }
            else if (item.GetCode() == 2)
            {
                // References that resolve to nothing, or to anything other than a LineTypeRecord,
                // are skipped.
                if (objects.FindByHandle(item.GetHandle()) is global::LineTypeRecord lineTypeRecord)
                {
                    referencedNames.Add(lineTypeRecord.GetLineType().Name);
                }
            }
        }
    }

    public global::ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject GetLineTypeTable()
    {
        return lineTypeTable;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected global::System.Collections.Generic.List<global::HandleEntry> GetPendingObjects()
    {
        return pendingObjects;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected void SetPendingObjects(global::System.Collections.Generic.List<global::HandleEntry> value)
    {
        pendingObjects = value;
    }

    public override void ReadBody()
    {
        lineTypeTable.ObjectHandle = GetHandle2().ToString(global::ResourceStrings2.GetString(-923316904));
        ReadExtendedData(lineTypeTable.XdataContainer);
        // The two virtual hooks surround the first integer read; in this class both hooks are
        // empty.
        OnBeforeWrite();
        ReadInt();
        OnAfterRead();
        ReadInt();
        ReadTail();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override void Process(global::BitWriter5 baseBinaryWriter)
    {
        // Writes xdata, a hook, a zero integer, a hook, another zero integer, then the remaining
        // fields through WriteFields.
        reader.WriteXData(lineTypeTable.XdataContainer);
        OnPrepareRead();
        reader.WriteInteger(0);
        OnFinishRead();
        reader.WriteInteger(0);
        WriteFields(baseBinaryWriter);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override void ReadCommonData(global::CadDocument2 image)
    {
        // Init runs first, then the handle and soft owner are copied. The names list is assigned
        // by reference, not copied.
        image.GetLineTypes().CadSymbolTableGroupCodes.Init();
        image.GetLineTypes().CadSymbolTableGroupCodes.ObjectHandle = lineTypeTable.ObjectHandle;
        image.GetLineTypes().CadSymbolTableGroupCodes.SoftOwner = lineTypeTable.SoftOwner;
        image.GetLineTypes().fnoh = referencedNames;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected virtual void OnBeforeWrite()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected virtual void OnAfterRead()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override void ReadTail()
    {
        // References are read while the position stays below the czfd value minus 24; with a value
        // of 100, reading stops once the position reaches 76.
        int num = 24;
        while ((long)GetPosition() < GetStream().czfd() - num)
        {
            GetPendingObjects().Add(ReadObjectRef());
        }
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override void WriteFields(global::BitWriter5 baseBinaryWriter)
    {
        // ResetHandleBase runs before the base fields are written.
        ResetHandleBase();
        base.WriteFields(baseBinaryWriter);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected virtual void OnPrepareRead()
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected virtual void OnFinishRead()
    {
    }
}
