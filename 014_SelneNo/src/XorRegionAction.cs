/*
 * PDF action carrying one rectangle for an XorRegion operation, which ActionData returns and
 * Newtonsoft.Json serializes. Two instances are equal when their rectangles are equal, and the
 * hash comes from the same rectangle, so equality and hashing agree.
 */
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class XorRegionAction : PdfAction
{
    [JsonProperty]
    private SelneNo.RectangleF region;

    public XorRegionAction(SelneNo.RectangleF region)
    {
        this.region = region;
    }

    public override object ActionData => region;

    public override RegionOperation ActionType => RegionOperation.XorRegion;

    public override bool Equals(object obj)
    {
        XorRegionAction other;
        // The same reference is equal at once. Otherwise only another XorRegionAction with an
        // equal rectangle can match.
        if (!ReferenceEquals(this, obj)) {
            other = obj as XorRegionAction;
            if (other == null) {
                return false;
            }

            return EqualsCore(other);
        }

        return true;
    }

    public override int GetHashCode()
    {
        return region.GetHashCode();
    }

    private bool EqualsCore(XorRegionAction other)
    {
        return region.Equals(other.region);
    }
}
