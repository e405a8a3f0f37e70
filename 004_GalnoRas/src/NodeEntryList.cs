/*
 * Keeps an ordered list of change owners, each paired with an optional node. A HasChanges flag
 * turns true when entries are added and false after AcceptChanges. AcceptChanges applies styles
 * only for owners that are StyleChangeItem instances and leaves the entries in place.
 */
using System.Collections.Generic;

internal sealed class NodeEntryList
{
    private List<NodePair2> entries;
    public bool HasChanges;

    public NodeEntryList ( )
    {
        entries = new List<NodePair2> ( );
        HasChanges = false;
    }

    /// <summary>
    /// HasChanges is true only when the list had at least one item; a null or empty list gives an
    /// empty list with no changes.
    /// </summary>
    public NodeEntryList ( List<StyleChangeItem> nodes )
    {
        entries = new List<NodePair2> ( );
        AddEntries ( nodes );
        if (entries.Count > 0)
        {
            HasChanges = true;
        }
        else
        {
            HasChanges = false;
        }
    }

    public NodeEntryList ( NodeEntryList src )
    {
        if (src != null)
        {
            // GetEntries returns the source's own list, so both instances share one list and
            // entries added to either appear in both; HasChanges is copied once and then tracked
            // separately.
            entries = src.GetEntries ( );
            HasChanges = src.HasChanges;
        }
        else
        {
            entries = new List<NodePair2> ( );
            HasChanges = false;
        }
    }

    private void AddEntries ( List<StyleChangeItem> nodes )
    {
        if (nodes != null)
        {
            foreach (StyleChangeItem node in nodes)
            {
                // Entries built from a style list have a null Node.
                NodePair2 item = default ( NodePair2 );
                item.Key = node;
                item.Node = null;
                entries.Add ( item );
            }
        }
    }

    public void AddEntry ( IStyledChange owner )
    {
        AddEntryWithNode ( owner, null );
    }

    public void AddEntryWithNode ( IStyledChange owner, ZenbeMex.Node node )
    {
        NodePair2 item = default ( NodePair2 );
        item.Key = owner;
        item.Node = node;
        entries.Add ( item );

        if (HasChanges == false)
            HasChanges = true;
    }

    public void AcceptChanges ( )
    {
        // Owners that are not StyleChangeItem are skipped, and entries are not removed, so a later
        // call applies the same styles again.
        foreach (IStyledChange owner in GetOwners ( ))
        {
            StyleChangeItem item = owner as StyleChangeItem;

            if (item == null)
                continue;

            item.ApplyStyles ( );
        }

        HasChanges = false;
    }

    public List<NodePair2> GetEntries ( )
    {
        return entries;
    }

    /// <summary>
    /// Returns one item per entry in order, including null for entries added without a node.
    /// </summary>
    public List<ZenbeMex.Node> GetNodes ( )
    {
        List<ZenbeMex.Node> result = new List<ZenbeMex.Node> ( );
        foreach (NodePair2 item in entries)
        {
            result.Add ( item.Node );
        }

        return result;
    }

    public List<IStyledChange> GetOwners ( )
    {
        List<IStyledChange> result = new List<IStyledChange> ( );
        foreach (NodePair2 item in entries)
        {
            result.Add ( item.Key );
        }

        return result;
    }
}
