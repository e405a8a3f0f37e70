using SelneNo;

/// <summary>
/// Pairs an item with its location
/// </summary>
internal struct ItemLocation 
{
    private readonly Point2D item;
    private readonly Point location;

    public ItemLocation(Point2D item, Point location)
    {
        this.item = item;
        this.location = location;
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <returns>
    /// The item.
    /// </returns>
    public Point2D GetItem()
    {
        return this.item;
    }

    /// <summary>
    /// Gets the location.
    /// </summary>
    /// <returns>
    /// The location.
    /// </returns>
    public Point GetLocation()
    {
        return this.location;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return string.Format(System.Globalization.CultureInfo.CurrentCulture, StringDecoder.DecodeString(312912840), this.GetLocation(), this.GetItem());
    }
}
