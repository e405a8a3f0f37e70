/*
 * Writes a layer table record, and beforehand gathers the handle entries it refers to: soft and
 * hard owners, plot style, material and line type. Handles are stored as hexadecimal strings and
 * turned into numbers before they are looked up in the object collection. Entries are appended to
 * the reactor list in a fixed order, with zero-handle code-5 entries placed before and after the
 * plot style, material and line type entries. String values go to a string list, and short values
 * are dropped.
 */
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class LayerTableBuilder : LayerRecordWriter
{
    public LayerTableBuilder(BitWriter5 streamBuffer, CadLayerTable cadLayerTable, DimensionData file)
        : base(streamBuffer, cadLayerTable, file)
    {
        // Cleared later by CollectReferences when the layer has a hard owner.
        this.hasFlag = true;
    }

    public override void Close()
    {
        // The data list is set up before the base close writes, and context state is synced only
        // after it.
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
    }

    public override void CollectReferences(ItemCollection12 objects)
    {
        if (!string.IsNullOrEmpty(this.GetLayer().SoftOwner))
        {
            // Parsed as base 16, so "1F" gives 31; a string that is not hexadecimal throws
            // FormatException.
            long _handle = System.Convert.ToInt64(this.GetLayer().SoftOwner, 16);
            LayerControl dictionary = objects.Find(_handle) as LayerControl;
            HandleEntry desc = this.GetReactors().Find(obj => obj.GetCode() == 4 && obj.GetHandle() == _handle);
            // Added only when the handle resolves to a LayerControl and no code-4 entry with that
            // handle exists yet, so repeated calls add no second code-4 entry.
            if (dictionary != null && desc == null)
            {
                desc = new HandleEntry();
                desc.SetCode(4);
                desc.SetIndex(this.CountSignificantBytes(_handle));
                desc.SetHandle(_handle);
                this.GetReactors().Add(desc);
            }
        }

        if (!string.IsNullOrEmpty(this.GetLayer().HardOwner))
        {
            // A hard owner clears the flag set true in the constructor, even when its handle is
            // not found.
            this.hasFlag = false;
            long _hardOwner = System.Convert.ToInt64(this.GetLayer().HardOwner, 16);
            CadObjectRecord3 hardOwnerObject = objects.Find(_hardOwner);
            HandleEntry desc = this.GetReactors().Find(obj => obj.GetCode() == 3 && obj.GetHandle() == _hardOwner);
            if (hardOwnerObject != null && desc == null)
            {
                desc = new HandleEntry();
                desc.SetCode(3);
                desc.SetIndex(this.CountSignificantBytes(_hardOwner));
                desc.SetHandle(_hardOwner);
                this.GetReactors().Add(desc);
            }
        }

        HandleEntry desc1 = new HandleEntry();
        desc1.SetCode(5);
        desc1.SetIndex(0);
        desc1.SetHandle(0);
        this.GetReactors().Add(desc1);

        HandleEntry desc2 = new HandleEntry();
        desc2.SetCode(5);
        // Appended with no index or handle yet; it is filled only if the plot style handle
        // resolves to an ObjectReactorsHandler.
        this.GetReactors().Add(desc2);

        if (!string.IsNullOrEmpty(this.GetLayer().PlotStyleHandle))
        {
            long _plotStyleHandle = System.Convert.ToInt64(this.GetLayer().PlotStyleHandle, 16);
            if (objects.Find(_plotStyleHandle) is ObjectReactorsHandler)
            {
                desc2.SetIndex(this.CountSignificantBytes(_plotStyleHandle));
                desc2.SetHandle(_plotStyleHandle);
            }
        }

        HandleEntry desc3 = new HandleEntry();
        desc3.SetCode(5);
        // Like the plot style slot, filled only when the material handle resolves to a
        // CadMaterialRecord.
        this.GetReactors().Add(desc3);

        if (!string.IsNullOrEmpty(this.GetLayer().MaterialHanlde))
        {
            long _materialHandle = System.Convert.ToInt64(this.GetLayer().MaterialHanlde, 16);
            if (objects.Find(_materialHandle) is CadMaterialRecord)
            {
                desc3.SetIndex(this.CountSignificantBytes(_materialHandle));
                desc3.SetHandle(_materialHandle);
            }
        }

        foreach (CadObjectRecord3 obj in objects)
        {
            var linetype = obj as LineTypeTableWriter2;
            if (linetype != null && (this.GetLayer().LineTypeName.Equals(linetype.GetLineTypeTable().Name, System.StringComparison.OrdinalIgnoreCase)))
            {
                // Only the first line type whose table name matches the layer's, ignoring case, is
                // considered; the loop stops there whether or not an entry is added.
                HandleEntry desc = this.GetReactors().Find(obj1 => obj1.GetCode() == 5 && obj1.GetHandle() == linetype.GetStartPosition());

                if (desc != null)
                    break;

                desc = new HandleEntry();
                desc.SetCode(5);
                desc.SetIndex(this.CountSignificantBytes(linetype.GetStartPosition()));
                desc.SetHandle(linetype.GetStartPosition());
                this.GetReactors().Add(desc);
                break;
            }
        }

        HandleEntry desc4 = new HandleEntry();
        desc4.SetCode(5);
        desc4.SetIndex(0);
        desc4.SetHandle(0);
        this.GetReactors().Add(desc4);
    }

    public override void WriteString(string value)
    {
        this.AddStringValue(value);
    }

    protected override void WriteShort2(short value)
    {
    }

    protected override void OnInitialize()
    {
        this.OnUpdate();
        base.OnInitialize();
    }
}
