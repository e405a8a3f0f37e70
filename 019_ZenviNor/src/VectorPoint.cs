/// <summary>
/// Value built from three or four KeyedPropertyBase parts and passed to ChannelSet2.Create in
/// first-to-fourth order. Its display name is formatted from the parts' own names at construction
/// and cannot be changed afterwards.
/// </summary>
internal sealed class VectorPoint : UnsupportedRecordBase
{
    
    private KeyedPropertyBase second;
    
    private KeyedPropertyBase third;
    
    private KeyedPropertyBase fourth;
    
    /// <summary>
    /// In the three-part form this holds the shared StyleCatalog default. In the four-part form it
    /// holds the first argument.
    /// </summary>
    private KeyedPropertyBase first;
    
    private readonly string name;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="VectorPoint"/> class.
    /// </summary>
    public VectorPoint(KeyedPropertyBase penWidth, KeyedPropertyBase markerWidth, KeyedPropertyBase penColorLength) : 
            base(27)
    {
        this.second = penWidth;
        this.third = markerWidth;
        this.fourth = penColorLength;
        this.first = StyleCatalog.Primitives2.fjrx;
        // The name is fixed here, and BuildName returns it unchanged.
        this.name = string.Format(ResourceStrings2.GetString(-923505605), penWidth.BuildName(), markerWidth.BuildName(), penColorLength.BuildName());
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="VectorPoint"/> class.
    /// </summary>
    public VectorPoint(KeyedPropertyBase penWidth, KeyedPropertyBase markerWidth, KeyedPropertyBase penColorLength, KeyedPropertyBase resolution) : 
            base(27)
    {
        // Arguments do not land by name here. The first argument goes to first, and the other
        // three shift into second to fourth. The name lists the parts in that shifted order, with
        // the first argument last.
        this.second = markerWidth;
        this.third = penColorLength;
        this.fourth = resolution;
        this.first = penWidth;
        this.name = string.Format(ResourceStrings2.GetString(-923505646), new object[] {
                    markerWidth.BuildName(),
                    penColorLength.BuildName(),
                    resolution.BuildName(),
                    penWidth.BuildName()});
    }
    
    public static VectorPoint Create(float penWidth, float markerWidth, float penColorLength)
    {
        // Each float is wrapped through LengthValue.Create with the same second argument, 1, and
        // then the matching constructor runs. For example, Create(1, 2, 3) fills second to fourth
        // with lengths 1, 2 and 3.
        return new VectorPoint(((KeyedPropertyBase)(LengthValue.Create(penWidth, 1))), ((KeyedPropertyBase)(LengthValue.Create(markerWidth, 1))), ((KeyedPropertyBase)(LengthValue.Create(penColorLength, 1))));
    }
    
    public static VectorPoint Create(float penWidth, float markerWidth, float penColorLength, float resolution)
    {
        return new VectorPoint(((KeyedPropertyBase)(LengthValue.Create(penWidth, 1))), ((KeyedPropertyBase)(LengthValue.Create(markerWidth, 1))), ((KeyedPropertyBase)(LengthValue.Create(penColorLength, 1))), ((KeyedPropertyBase)(LengthValue.Create(resolution, 1))));
    }
    
    /// <summary>
    /// Gets the channel set of this point.
    /// </summary>
    public override ChannelSet2 GetBrush()
    {
        // The part order passed here is what the two constructors' different assignments feed
        // into.
        return ChannelSet2.Create(this.first, this.second, this.third, this.fourth);
    }
    
    /// <summary>
    /// Gets a string representation of this object.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override string BuildName()
    {
        return this.name;
    }
    
    /// <summary>
    /// Sets a string value of this object.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    public override void SetName(string value)
    {
        // Every call is rejected with coded error 15, so the name set by the constructor stays
        // fixed.
        throw new CodedException(((ushort)(15)));
    }
}
