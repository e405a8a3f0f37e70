//-----------------------------------------------------------------------------------

internal sealed class DefaultContainerNode : NodeBase
{
    //-----------------------------------------------------------------------------------
    
    public DefaultContainerNode(ByteWriter3 writer) : base(0, writer)
    {
    }
}
