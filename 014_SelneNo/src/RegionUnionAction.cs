/*
 * Describes a union with a rectangular region as an action whose data is that region. Only region
 * is serialized, because of opt-in JSON serialization. Two instances are equal when their regions
 * are equal, and the hash code comes from the same field.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RegionUnionAction : PdfAction
{
    [JsonProperty]
    private RectangleF region;

    public RegionUnionAction(RectangleF region)
    {
        this.region = region;
    }

    public override object ActionData
    {
        get
        {
            return this.region;
        }
    }

    public override RegionOperation ActionType
    {
        get
        {
            return RegionOperation.UnionRegion;
        }
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Any other type, including another PdfAction with the same region, compares unequal.
        var other = obj as RegionUnionAction;
        if (other == null)
        {
            return false;
        }

        return IsEqualTo(other);
    }

    public override int GetHashCode()
    {
        return this.region.GetHashCode();
    }

    private bool IsEqualTo(RegionUnionAction other)
    {
        return this.region.Equals(other.region);
    }
}
