/*
 * Region action that stores one Region and reports it as action data with the
 * ComplementVsOtherRegion operation. Equality and the hash code depend only on the stored region,
 * and only objects of exactly the same runtime type can compare equal.
 */
using System;
using Newtonsoft.Json;
using SelneNo;

[Serializable]
[JsonObjectAttribute(MemberSerialization.OptIn)]
internal sealed class RegionComplementAction : PdfAction
{
    /// <summary>
    /// Only this field is serialized to JSON, since the class opts in member by member.
    /// </summary>
    [JsonProperty]
    private Region region;

    public RegionComplementAction(Region region)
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
            return RegionOperation.ComplementVsOtherRegion;
        }
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsRegionEqual((RegionComplementAction)obj);
    }

    public override int GetHashCode()
    {
        // A null region hashes to 0, which is consistent with two null regions comparing equal
        // through object.Equals.
        if (this.region == null)
            return 0;
        else
            return this.region.GetHashCode();
    }
    protected bool IsRegionEqual(RegionComplementAction other)
    {
        return object.Equals(this.region, other.region);
    }
}
