/*
 * Holds one region and reports it as the data of an intersect-with-other-region operation, with
 * JSON saving only the marked region field. Equality and hashing depend only on that region.
 */
using System;
using Newtonsoft.Json;

/// <summary>	
/// Intersect views bounds and another region
/// </summary>	
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class IntersectRegionAction : PdfAction
{
    [JsonProperty]
    private SelneNo.Region region;

    public IntersectRegionAction(SelneNo.Region value)
    {
        this.region = value;
    }

    public override object ActionData => this.region;

    public override RegionOperation ActionType
    {
        get { return RegionOperation.IntersectVsOtherRegion; }
    }

    public override bool Equals(object obj)
    {
        // The class is sealed, so the `as` check matches only another IntersectRegionAction.
        if (ReferenceEquals(this, obj))
            return true;
        IntersectRegionAction another = obj as IntersectRegionAction;
        if (another != null)
            return IsEqual(another);
        return false;
    }

    public override int GetHashCode()
    {

        // Returns 0 for a null region, matching Equals, where two actions with null regions
        // compare equal through object.Equals.
        if (this.region == null) return 0;

        return this.region.GetHashCode();
    }

    private bool IsEqual(IntersectRegionAction other)
    {
        return object.Equals(this.region, other.region);
    }
}
