/// <summary>
/// A record node of type BLOCKSCALEACTION that holds a list of ValueDescriptorBase entries and
/// passes itself to a RecordVisitor.
/// </summary>
[Tag]
internal sealed class ShapeActionNode : PinSet
{
    private System.Collections.Generic.List< ValueDescriptorBase > entries  ;

    public ShapeActionNode()
    {
        bqkc( ObjectType.BLOCKSCALEACTION );
        
        // Starts empty. SetEntries replaces the list reference itself, not its contents.
        entries = new System.Collections.Generic.List< ValueDescriptorBase >();
    }
    public System.Collections.Generic.List< ValueDescriptorBase > GetEntries() { return entries ; }
    public void SetEntries( System.Collections.Generic.List< ValueDescriptorBase > value ) { entries = value ; }
    internal override void __nd0648ff5de115ffec6462e08( RecordVisitor visitor ) 
    { 
        visitor.__n626353788ffafef580b8cee5( this ); 
    }
}
