/*
 * Sorts edit contexts into document order by resolving each one to a Node and comparing the nodes
 * with IsBefore.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;


internal sealed class NodeOrderComparer : IComparer<EditContext>
{
    public NodeOrderComparer()
    {
    }

    internal static void SortNodes( List<EditContext> value )
    {
        value.Sort( new NodeOrderComparer() );
    }

    /// <summary>
    /// Equal nodes give 0, otherwise IsBefore picks -1 or 1; contexts that resolve to the same node
    /// have no fixed relative order, since List.Sort is not stable.
    /// </summary>
    int IComparer<EditContext>.Compare( EditContext x, EditContext y )
    {
        Node xNode = GetNode( x );
        Node yNode = GetNode( y );
        if (xNode.Equals( yNode ))
            return 0;

        return xNode.IsBefore( yNode ) ? -1 : 1;
    }

    private static Node GetNode( EditContext value )
    {
        // Only three kinds are resolved, each through its own chain of casts; any other kind
        // throws ArgumentOutOfRangeException and ends the sort.
        int kind = value.GetKind();
        switch (kind)
        {
            case 21537:
                return ( ( ParagraphFormatter )( object )( ( ContainerNode4 )value.GetNode() ).GetFormatter() ).GetParagraph();
            case 21514:
                return ( ( ParagraphFormatter )( object )( ( ParagraphContext )value.GetNode() ).GetContainer().GetFormatter() ).GetParagraph();
            case 21595:
                return ( ( ParagraphStyle )value.GetNode() ).GetNode();
        }
        throw new ArgumentOutOfRangeException( StringTable.GetString( 1246944076 ), StringTable.GetString( 1246944057 ) );
    }
}
