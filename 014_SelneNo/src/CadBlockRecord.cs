/*
 * Holds a block record's subclass tag, a short-valued tag, a list of entity values and a read-only
 * flag, and copies itself through Clone. Clone starts from a freshly constructed record and copies
 * fields across, some only when the source's matching object reports itself locked. It then
 * rebuilds the viewport's layer-set containers while reusing the entity value objects they hold.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadBlockRecord : CadEntityWithHandles, ICloneable
{
    private List<CadEntityValue> arguments;
    /// <summary>
    /// Set only by MarkReadOnly and reported by IsReadOnly; nothing in this class checks it before
    /// a setter runs.
    /// </summary>
    private bool closed;
    public CadBlockRecord()
        : base()
    {
        this.closed = false;
        this.action = new CadStringEntry(CadEntityAttribute.Cad100);
        this.argument = new CadShortEntry(CadEntityAttribute.Cad070);
        this.arguments = new List<CadEntityValue>();
        // Registers the newly created short-valued tag with the base under a name from the string
        // table, so argument must be assigned before this call.
        this.AddEntity(StringTable.GetString(1522677305), argument);
    }

    public bool IsReadOnly()
    {
        return this.closed;
    }

    public CadShortEntry GetIntValueTag()
    {
        return this.argument;
    }

    public void SetIntValueTag(CadShortEntry value)
    {
        this.argument = value;
    }

    public List<CadEntityValue> GetEntities()
    {
        return this.arguments;
    }

    public void SetEntities(List<CadEntityValue> value)
    {
        this.arguments = value;
    }

    public CadStringEntry GetSubclassTag()
    {
        return this.action;
    }

    public void SetSubclassTag(CadStringEntry value)
    {
        this.action = value;
    }

    public void MarkReadOnly()
    {
        this.closed = true;
    }
    public object Clone()
    {
        CadBlockRecord clone = new CadBlockRecord();
        clone.SetLayerName(this.GetLayerName());
        clone.SetHref(this.GetHref());
        // Passes this record's tag object itself, not a copy, so both records then refer to the
        // same entry.
        clone.SetIntValueTag(this.GetIntValueTag());
        
        CadBlockRecord constructed = clone;
        if (this.IsReadOnly())
            constructed.MarkReadOnly();
        // Media is carried over only when this record's soft owner object is locked; otherwise the
        // clone keeps what its constructor gave it.
        if (this.GetSoftOwnerObject().IsLocked())
            constructed.SetMedia(this.GetMedia());
        if (this.GetSubclassTag().IsLocked())
            constructed.GetSubclassTag().SetValue(this.GetSubclassTag().GetValue52());
        
        NamedLayerSet clone1;
        // The clone gets its own list, but the entity values in it are the same objects as in this
        // record.
        foreach (CadEntityValue argument in this.GetEntities())
            constructed.GetEntities().Add(argument);
        
        foreach (string key in this.GetViewport().GetLayerSets().Keys)
        {
            if (!constructed.GetViewport().GetLayerSets().ContainsKey(key))
            {
                constructed.GetViewport().GetLayerSets().Add(key, new List<NamedLayerSet>());
            }
            foreach (NamedLayerSet operators2 in this.GetViewport().GetLayerSets()[key])
            {
                clone1 = new NamedLayerSet(operators2.GetLayerName());
                foreach (CadEntityValue variable in operators2.GetLayers())
                    clone1.GetLayers().Add(variable);
                
                constructed.GetViewport().GetLayerSets()[key].Add(clone1);
            }
        }
        return constructed;
    }
}
