/// <summary>Holds the primary linked geometry.</summary>
internal sealed class PrimaryLinkHolder : ArrayHolderBase
{
    /// <summary>
    /// Stays null until SetPrimaryLink is called; the getter returns the stored reference as is.
    /// </summary>
    private ShapeGeometry3 primaryLink;

    public ShapeGeometry3 GetPrimaryLink()
    {
        return this.primaryLink;
    }

    public void SetPrimaryLink(ShapeGeometry3 value)
    {
        this.primaryLink = value;
    }
}
