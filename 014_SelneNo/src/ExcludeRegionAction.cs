/*
 * Wraps a single region as a PDF action whose type is ExcludeOtherRegion and whose action data is
 * the region. Equality and hashing both depend only on the region, so two actions that wrap equal
 * regions compare equal and hash alike.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SelneNo;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ExcludeRegionAction : PdfAction
{
    /// <summary>
    /// With opt-in serialization, this field is the only member Json.NET writes.
    /// </summary>
    [JsonProperty]
    private Region region;

    public ExcludeRegionAction(
        Region region)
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
            return RegionOperation.ExcludeOtherRegion;
        }
    }

    /// <summary>
    /// The same reference gives true, and any other type, null included, gives false; otherwise the
    /// regions are compared with object.Equals, so two null regions count as equal.
    /// </summary>
    public override bool Equals(object data)
    {
        if (!ReferenceEquals(this, data))
        {
            if (data is ExcludeRegionAction other)
            {
                if (other != null)
                {
                    return this.ActionDataEquals(other);
                }
            }

            return false;
        }

        return true;
    }

    public override int GetHashCode()
    {
        // A null region hashes to 0, which matches Equals treating two null regions as equal.
        if (this.region == null)
        {
            return 0;
        }

        var hashCode = this.region.GetHashCode();
        return hashCode;
    }

    private bool ActionDataEquals(ExcludeRegionAction other)
    {
        var ownRegion = this.region;
        var checkRegion = other;
        var actionDataEquals = Equals(ownRegion, checkRegion.region);
        return actionDataEquals;
    }
}
