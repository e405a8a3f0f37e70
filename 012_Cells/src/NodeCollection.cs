using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Collections;

/// <summary>
/// Zero-based collection of items.
/// </summary>
internal sealed class NodeCollection : CollectionBase
{
    public void AddItem( FontSpec value )
    {
        this.InnerList.Add( value );
    }

    /// <summary>
    /// Gets or sets the <see cref="FontSpec" /> at the specified index.
    /// </summary>
    [
        IndexerName( "cdld" ),
        System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )
    ]

    public FontSpec this[ int index ]
    {
        get { return (FontSpec)this.InnerList[ index ]; }
        set { this.InnerList[ index ] = value; }
    }

    /// <summary>
    /// Gets an item with the specified ID.
    /// </summary>
    internal FontSpec GetItemAt( int hyperlinkId )
    {
        // IDs above 4 skip one number, so ID 5 maps to index 4; IDs 0 to 4 map to themselves.
        int index = hyperlinkId > 4 ? hyperlinkId - 1 : hyperlinkId;

        // A negative ID or an ID beyond the list yields null instead of throwing.
        if ( hyperlinkId < 0 || index >= this.Count )
            return null;

        return this[ index ];
    }

    /// <summary>
    /// Adds the item of a <see cref="CellFormat7" /> to the container.
    /// </summary>
    /// <param name="value">The <see cref="CellFormat7" /> whose item is added.</param>
    internal void AddFromReference( CellFormat7 value )
    {
        AddRecord( value.bmkp() );
    }

    internal void AddRecord( FontSpec value )
    {
        value.tjg( this.AddOrFind( value, null ) );
    }

    /// <summary>
    /// Adds a <see cref="FontSpec" /> to the collection, if
    /// it doesn't already exist.
    /// </summary>
    /// <param name="value">The <see cref="FontSpec" /> to add.</param>
    /// <param name="pathResolver">The copy context, or null.</param>
    /// <returns>The location in the container.</returns>
    internal int AddOrFind( FontSpec value, CopyContext pathResolver )
    {
        for ( int i = 0; i < this.Count; i++ )
        {
            FontSpec hyperlink = this[ i ];

            if ( value.IsSimilarTo( hyperlink ) )
            {
                // Found items return their ID, not their index: indexes below 4 unchanged, others
                // plus one.
                return ( i < 4 ) ? i : ( i + 1 );
            }
        }

        // Need to add a new entry
        int nextIdx = this.Count;
        // A new entry at index 4 or more gets ID index plus one, e.g. index 6 gives ID 7.
        int result = nextIdx + 1;

        if ( nextIdx < 4 )
            result = nextIdx;

        // With an active copy context a resolved copy is stored and its ID is set; otherwise the
        // caller's object is stored as is.
        if ( pathResolver != null && !pathResolver.beuk() )
        {
            FontSpec resolvedValue = new FontSpec( pathResolver.bets.GetWorksheets(), null, false );
            resolvedValue.CopyFrom( value, pathResolver );
            resolvedValue.tjg( result );

            this.InnerList.Add( resolvedValue );
        }
        else
        {
            this.InnerList.Add( value );
        }

        return result;
    }

    internal int AddOrFindWithTable( FontSpec target, Workbook original, System.Collections.Hashtable sldMap )
    {
        // Check the first four entries
        int NUM_STATIC_LINKS = this.Count > 4 ? 4 : this.Count;
        for ( int i = 0; i < NUM_STATIC_LINKS; i++ )
        {
            FontSpec replacing = this[ i ];

            if ( target.IsSimilarTo( replacing ) )
                return i;
        }

        // Check objects
        for ( int i = 4; i < this.Count; i++ )
        {
            FontSpec replacing = this[ i ];

            if ( target.tig( replacing, original, sldMap ) )
                return i + 1;
        }

        // Doesn't exist, add to collection
        int result = this.Count;
        InnerList.Add( target );

        if ( result < 4 )
            return result;

        return result + 1;
    }

    #region Static Methods

    /// <summary>
    /// Assigns IDs to the specified items and registers their entries in the source's cache.
    /// </summary>
    /// <param name="source">The workbook holding the cache.</param>
    /// <param name="items">The items to process.</param>
    /// <param name="offset">The ID given to items without an entry.</param>
    internal static void ApplyIds( Workbook3 source, StyledText items, int offset )
    {
        if ( items == null )
            return;

        // This is called on the items before they are enumerated.
        items.bicv();
        foreach ( LayoutCell item in items )
        {
            // Items with no presenter just take the given offset as their ID.
            if ( item.GetPresenter() == null )
            {
                item.sourceIndex = offset;
            }
            else
            {
                FontSpec originalHyperlink = item.GetPresenter();
                FontSpec newHyperlink = originalHyperlink;

                // Map the old ID and make sure the entry
                // exists in the source's cache.
                bool insert = true;
                int id = item.sourceIndex;

                FontSpec existing = source.bcxb().GetItemAt( id );

                if ( existing != null ) // Check to see if exists.
                {
                    // An existing entry at the same ID that is similar is reused, so no duplicate
                    // is added.
                    if ( newHyperlink.IsSimilarTo( existing ) )
                    {
                        insert = false;
                        newHyperlink.tjg( item.sourceIndex );
                    }
                }

                if ( insert == false )
                    continue;

                // Put in cache
                source.bcxb().AddRecord( newHyperlink );
                item.sourceIndex = newHyperlink.tjo();
            }
        }
    }

    /// <summary>
    /// Copies the items from the specified collection.
    /// </summary>
    /// <param name="parentDoc">The document that owns the copies.</param>
    /// <param name="source">The originating collection of items.</param>
    /// <param name="pathResolver">The copy context.</param>
    internal void CopyItems( Workbook3 parentDoc, NodeCollection source, CopyContext pathResolver )
    {
        for ( int i = 0; i < source.Count; i++ )
        {
            FontSpec item = source[ i ];

            FontSpec clonedResult = ( item is FormattedItem ) ?
                new FormattedItem( parentDoc, null ) : new FontSpec( parentDoc, null, false );

            // The copy keeps the source item's ID and is appended at the same position, so the ID
            // to index mapping carries over.
            clonedResult.CopyFrom( item, pathResolver );
            clonedResult.tjg( item.tjo() );

            this.AddItem( clonedResult );
        }
    }
    #endregion
}
