/// <summary>
/// Only the getters are shown; none of the fields is assigned in this class.
/// </summary>
internal sealed class ImageRegionDescriptor : ChannelTypeBase
{
	#region Constructors and Destructors
	/// <summary>
	/// Initializes a new instance of the <see cref="ImageRegionDescriptor"/> class.
	/// </summary>
	/// <param name="resourceSize">Size of the resource.</param>
	/// <param name="positionOfResourceData">The position of resource data.</param>
	internal ImageRegionDescriptor(long resourceSize, int positionOfResourceData) : base(resourceSize, positionOfResourceData)
	{
	}
	#endregion

	#region Fields
    private ColorIndexTable startPoint;
    private ColorIndexTable endPoint;
    private RegionMetadata metadata;
    private IndexedRecordReader resolver;
	#endregion

	
	public ColorIndexTable GetStartPoint()
	{
	    return this.startPoint;
	}
	
	public ColorIndexTable GetEndPoint()
	{
	    return this.endPoint;
	}
	
	public RegionMetadata GetMetadata()
	{
	    return this.metadata;
	}
	
	public IndexedRecordReader GetResolver()
	{
	    return this.resolver;
	}

    private int index;
	public int GetIndex()
	{
	    return this.index;
	}

    internal override string GetChannelName()
    {
        return StringTable.DecodeString(2109590067);
    }
}
