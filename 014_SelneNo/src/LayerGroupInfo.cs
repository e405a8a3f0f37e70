/*
 * Holds PSD image resource 1026, an array of 16-bit group numbers with one entry per layer.
 * ReadGroupsFromLayers fills the array from the layers in LayerAndMaskInfo, ApplyGroupsToLayers
 * writes it back to them, and WriteContent emits it big-endian at the byte size GetDataSize
 * reports.
 */
using SelneNo;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class LayerGroupInfo : PsdResource
{
    [Newtonsoft.Json.JsonConstructor]
    public LayerGroupInfo()
    {
        SetId(1026);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDataSize()
    {
        // A null array is replaced by one zero entry so the size of 2 matches what WriteContent
        // then writes; otherwise each entry takes 2 bytes, so 3 groups give 6.
        int size = 2;
        if (Groups != null)
        {
            return Groups.Length * 2;
        }
        short[] emptyGroups = new short[1];
        Groups = emptyGroups;
        return size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetMinimalVersion()
    {
        return 5;
    }

    [Newtonsoft.Json.JsonProperty]
    public short[] Groups
    {
        get
        {
            return groups;
        }

        set
        {
            groups = value;
        }
    }

    internal void ApplyGroupsToLayers()
    {
        if (this.LayerAndMaskInfo != null && this.LayerAndMaskInfo.blmb() != null)
        {
            for (int i = 0; i < this.LayerAndMaskInfo.blmb().Length; i++)
            {
                // Layers past the end of Groups are assigned group 0.
                short groupId = i < this.Groups.Length ? this.Groups[i] : (short)0;
                PsdLayer layer = this.LayerAndMaskInfo.blmb()[i];
                this.LayerAndMaskInfo.blmo().avgj(layer, groupId);
            }
        }
    }

    internal void ReadGroupsFromLayers()
    {
        if (this.LayerAndMaskInfo != null && this.LayerAndMaskInfo.blmb() != null)
        {
            // Rebuilt at exactly the layer count, discarding earlier values.
            this.Groups = new short[this.LayerAndMaskInfo.blmb().Length];
            for (int i = 0; i < this.LayerAndMaskInfo.blmb().Length; i++)
            {
                PsdLayer layer = this.LayerAndMaskInfo.blmb()[i];
                this.Groups[i] = this.LayerAndMaskInfo.blmo().avgi(layer);
            }
        }
    }

    protected override void WriteContent(StreamContainer container)
    {
        // Groups must be non-null here; calling GetDataSize first ensures that.
        for (int i = 0; i < this.Groups.Length; i++)
        {
            container.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Groups[i]));
        }
    }

    private short[] groups;
}
