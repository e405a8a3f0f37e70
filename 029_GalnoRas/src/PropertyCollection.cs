using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

internal sealed partial class PropertyCollection : ITextSerializer, ICollection<INamed>
{
    /// <summary>
    /// Set once by the constructor, which rejects null or blank names; ToPart uses it as the name
    /// of the produced document.
    /// </summary>
    private readonly string name;
    /// <summary>
    /// Holds the charset as an Encoding rather than as a rule. When set it counts as one item, and
    /// it is enumerated, copied and serialized first as a CssCharsetRule built on demand, so at
    /// most one charset is present.
    /// </summary>
    private Encoding encoding;
    /// <summary>
    /// Non-charset rules in insertion order. TryInsert rejects an entry only when one with the same
    /// RuleKind is already Equal to it, so several entries may share a RuleKind.
    /// </summary>
    private readonly List<FunctionValue> entries;
    /// <summary>
    /// Items keyed by their NodeReference.Node; they are enumerated, copied and serialized after
    /// all entries.
    /// </summary>
    private readonly ItemCollection keyedItems;

    /// <summary>
    /// The collection starts with no encoding, no entries and no keyed items.
    /// </summary>
    public PropertyCollection( string name )
    {
        if (TextFlow.IsNullOrBlank( name ))
            throw new ArgumentException( string.Format( StringTable.Lookup( 678475355 ), StringTable.Lookup( 678469403 ) ), StringTable.Lookup( 678469496 ) );
        this.name = name;
        keyedItems = new ItemCollection();
        entries = new List<FunctionValue>();
    }

    public string GetName()
    {
        return name;
    }

    public ItemCollection GetKeyedItems()
    {
        return keyedItems;
    }

    public List<FunctionValue> GetEntries()
    {
        return entries;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding( Encoding value )
    {
        encoding = value;
    }

    /// <summary>
    /// Parses the selector text into a ComponentSequence and uses it as the key into keyedItems,
    /// passing throwIfMissing on to GetByKey.
    /// </summary>
    public NodeReference this[string selector, bool throwIfMissing]
    {
        get
        {
            if (TextFlow.IsNullOrBlank( selector ))
                throw new ArgumentException( string.Format( StringTable.Lookup( 678475355 ), StringTable.Lookup( 678469493 ) ), StringTable.Lookup( 678469471 ) );
            ComponentSequence key = SelectorParser.ParseSelectorText( selector );
            return GetItem( key, throwIfMissing );
        }
    }

    public NodeReference GetItem( IOwned key, bool throwIfMissing )
    {
        return keyedItems.GetByKey( key, throwIfMissing );
    }

    /// <summary>
    /// Charset is answered from the encoding field, with a new CssCharsetRule on each call. Any
    /// other kind returns the first entry with that RuleKind in insertion order, or null or
    /// KeyNotFoundException as throwIfMissing decides.
    /// </summary>
    public FunctionValue GetEntry( AtRuleKind kind, bool throwIfMissing )
    {
        if (kind == AtRuleKind.Charset)
        {
            if (encoding == null)
            {
                if (throwIfMissing)
                    throw new KeyNotFoundException( StringTable.Lookup( 678469460 ) );
                return null;
            }
            return new CssCharsetRule( encoding );
        }
        foreach (FunctionValue entry in entries)
        {
            if (entry.RuleKind == kind)
                return entry;
        }
        if (throwIfMissing)
            throw new KeyNotFoundException( string.Format( StringTable.Lookup( 678469263 ), kind ) );
        return null;
    }

    /// <summary>
    /// Sums the three sources: an encoding, two entries and three keyed items give 1 + 2 + 3 = 6.
    /// MoveNext and CopyTo both rely on this sum matching the items they produce.
    /// </summary>
    public int Count
    {
        get { return (encoding != null ? 1 : 0) + entries.Count + keyedItems.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    /// Adds without throwing on duplicates and returns whether the collection changed. Null, a
    /// second charset rule, an Equal entry of the same kind, or a keyed item whose Node is already
    /// present all return false. Any INamed that is neither a FunctionValue nor a NodeReference
    /// throws InvalidOperationException.
    /// </summary>
    public bool TryInsert( INamed item )
    {
        if (item == null)
            return false;

        FunctionValue entry = item as FunctionValue;
        if (entry != null)
        {
            // Charset rules never go into entries; only their encoding is kept, and only while no
            // encoding is set, so the first charset added wins.
            if (entry is CssCharsetRule)
            {
                if (encoding == null)
                {
                    encoding = ((CssCharsetRule)entry).GetEncoding();
                    return true;
                }
                return false;
            }
            foreach (FunctionValue existing in entries)
            {
                if (existing.RuleKind == entry.RuleKind && existing.Equals( entry ))
                    return false;
            }
            entries.Add( entry );
            return true;
        }

        NodeReference reference = item as NodeReference;
        if (reference != null)
        {
            if (keyedItems.Contains( reference.Node ))
                return false;
            keyedItems.Add( reference );
            return true;
        }

        throw new InvalidOperationException( string.Format( StringTable.Lookup( 678469321 ), item.GetType().FullName ) );
    }

    /// <summary>
    /// Works like TryInsert but turns a rejection into an exception, with one exception: a rejected
    /// NodeReference whose Node text equals a particular table string is merged instead of failing.
    /// Null is ignored without error.
    /// </summary>
    public void Add( INamed item )
    {
        if (item == null)
            return;
        if (TryInsert( item ))
            return;

        FunctionValue entry = item as FunctionValue;
        if (entry != null)
            throw new ArgumentException( string.Format( StringTable.Lookup( 678469145 ), entry.RuleKind, entry.RuleKind, name ), StringTable.Lookup( 678469000 ) );

        NodeReference reference = item as NodeReference;
        if (reference != null)
        {
            if (reference.Node.ToString() == StringTable.Lookup( 678468997 ))
            {
                // Reached only after TryInsert returned false, which for a NodeReference happens
                // only when keyedItems.Contains already reports its Node. The incoming children
                // are merged into that existing item.
                GetItem( reference.Node, true ).Children.Merge( reference.Children, true );
                return;
            }
            throw new ArgumentException( string.Format( StringTable.Lookup( 678469015 ), reference.Children.Count, name, reference.Node.ToString() ), StringTable.Lookup( 678468981 ) );
        }

        throw new InvalidOperationException( string.Format( StringTable.Lookup( 678469321 ), item.GetType().FullName ) );
    }

    /// <summary>
    /// Adds a keyed item and returns true. If an item with the same Node exists and has equal
    /// children, it returns false. A different child count or unequal children throws
    /// ArgumentException, and null throws ArgumentNullException.
    /// </summary>
    public bool AddKeyedItem( NodeReference reference )
    {
        if (reference == null)
            throw new ArgumentNullException( StringTable.Lookup( 678468930 ) );

        if (!keyedItems.Contains( reference.Node ))
        {
            keyedItems.Add( reference );
            return true;
        }

        NodeReference existing = keyedItems.GetByKey( reference.Node, false );
        // Contains reported the key, but a non-throwing GetByKey returned nothing; this
        // disagreement between the two lookups is raised as InvalidOperationException.
        if (existing == null)
            throw new InvalidOperationException( string.Format( StringTable.Lookup( 678468959 ), reference.Node.ToString() ) );
        // The count is checked before full equality so the message can report both counts. For
        // example, 2 incoming children against 3 existing throws here without comparing their
        // contents.
        if (reference.Children.Count != existing.Children.Count)
            throw new ArgumentException( string.Format( StringTable.Lookup( 678468863 ), reference.Children.Count, name, reference.Node.ToString(), existing.Children.Count ), StringTable.Lookup( 678466481 ) );
        if (!reference.Children.Equals( existing.Children ))
            throw new ArgumentException( string.Format( StringTable.Lookup( 678466446 ), reference.Children.Count, name, reference.Node.ToString() ), StringTable.Lookup( 678466236 ) );
        return false;
    }

    /// <summary>
    /// Returns false for null or when nothing matches. A charset rule clears the encoding whatever
    /// encoding it carries. Other entries remove only the first one that Equals the argument, and
    /// keyed items are removed by Node.
    /// </summary>
    public bool Remove( INamed item )
    {
        if (item == null)
            return false;

        FunctionValue entry = item as FunctionValue;
        if (entry != null)
        {
            if (entry is CssCharsetRule)
            {
                if (encoding == null)
                    return false;
                encoding = null;
                return true;
            }
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].Equals( entry ))
                {
                    entries.RemoveAt( i );
                    return true;
                }
            }
            return false;
        }

        NodeReference reference = item as NodeReference;
        if (reference != null)
            return keyedItems.Remove( reference.Node );

        throw new InvalidOperationException( string.Format( StringTable.Lookup( 678469321 ), item.GetType().FullName ) );
    }

    /// <summary>
    /// Empties all three sources, so Count becomes zero.
    /// </summary>
    public void Clear()
    {
        encoding = null;
        entries.Clear();
        keyedItems.ClearAll();
    }

    /// <summary>
    /// Checks the destination before writing anything, then fills it in enumeration order: charset,
    /// entries, keyed items. An empty array throws whatever arrayIndex is, because arrayIndex must
    /// be at least 0 and below array.Length.
    /// </summary>
    public void CopyTo( INamed[] array, int arrayIndex )
    {
        if (array == null)
            throw new ArgumentNullException( StringTable.Lookup( 678466185 ) );
        if (arrayIndex < 0)
            throw new ArgumentOutOfRangeException( StringTable.Lookup( 678466182 ), arrayIndex, StringTable.Lookup( 678466195 ) );
        if (arrayIndex >= array.Length)
            throw new ArgumentOutOfRangeException( StringTable.Lookup( 678466252 ), arrayIndex, string.Format( StringTable.Lookup( 678466265 ), arrayIndex, array.Length ) );
        // Room check: with Count 4, array length 10 and arrayIndex 7, only 3 slots remain, so this
        // throws.
        if (Count > array.Length - arrayIndex)
            throw new ArgumentException( string.Format( StringTable.Lookup( 678466147 ), Count, array.Length, arrayIndex ), StringTable.Lookup( 678466005 ) );
        if (array.Rank > 1)
            throw new ArgumentException( string.Format( StringTable.Lookup( 678465826 ), array.Rank ), StringTable.Lookup( 678465919 ) );

        int target = arrayIndex;
        if (encoding != null)
            array[target++] = new CssCharsetRule( encoding );
        foreach (FunctionValue entry in entries)
            array[target++] = entry;
        foreach (NodeReference reference in keyedItems)
            array[target++] = reference;
    }

    /// <summary>
    /// Unlike TryInsert and Remove, a null argument throws here. A charset rule matches by code
    /// page rather than rule equality, so any CssCharsetRule whose encoding has the stored CodePage
    /// counts as contained.
    /// </summary>
    public bool Contains( INamed item )
    {
        if (item == null)
            throw new ArgumentNullException( StringTable.Lookup( 678465908 ) );

        FunctionValue entry = item as FunctionValue;
        if (entry != null)
        {
            if (entry is CssCharsetRule)
            {
                if (encoding != null)
                    return encoding.CodePage == ((CssCharsetRule)entry).GetEncoding().CodePage;
                return false;
            }
            foreach (FunctionValue existing in entries)
            {
                if (existing.Equals( entry ))
                    return true;
            }
            return false;
        }

        NodeReference reference = item as NodeReference;
        if (reference != null)
            return keyedItems.Contains( reference.Node );

        throw new InvalidOperationException( string.Format( StringTable.Lookup( 678469321 ), item.GetType().FullName ) );
    }

    /// <summary>
    /// Parses the selector the same way as the indexer but searches only keyedItems; entries and
    /// the charset are never matched by name.
    /// </summary>
    public bool ContainsName( string selector )
    {
        if (TextFlow.IsNullOrBlank( selector ))
            throw new ArgumentException( string.Format( StringTable.Lookup( 678475355 ), StringTable.Lookup( 678469493 ) ), StringTable.Lookup( 678465857 ) );
        ComponentSequence key = SelectorParser.ParseSelectorText( selector );
        return keyedItems.Contains( key );
    }

    /// <summary>
    /// Values outside AtRuleKind's defined members throw InvalidEnumArgumentException. Charset is
    /// then answered from the encoding field, and any other kind by scanning entries for a matching
    /// RuleKind.
    /// </summary>
    public bool ContainsEntry( AtRuleKind kind )
    {
        if (!Enum.IsDefined( typeof( AtRuleKind ), kind ))
            throw new InvalidEnumArgumentException( StringTable.Lookup( 678465886 ), (int)kind, typeof( AtRuleKind ) );
        if (kind == AtRuleKind.Charset)
            return encoding != null;
        foreach (FunctionValue entry in entries)
        {
            if (entry.RuleKind == kind)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Rents a pooled builder and writes into it through a StringWriter. The finished string comes
    /// back from ReturnBuilder, which also returns the builder to the pool.
    /// </summary>
    public string Serialize( LayoutState state )
    {
        StringBuilder builder = StringBuilderPool.RentBuilder();
        using (StringWriter writer = new StringWriter( builder ))
        {
            Serialize( state, writer );
        }
        return StringBuilderPool.ReturnBuilder( builder );
    }

    /// <summary>
    /// Writes the charset, then entries separated by line breaks, then keyed items. A break follows
    /// the last entry only when keyed items come after it. No break is written here between the
    /// charset rule and what follows it.
    /// </summary>
    public void Serialize( LayoutState state, TextWriter writer )
    {
        if (encoding != null)
            new CssCharsetRule( encoding ).Serialize( state, writer );

        // With only a charset, or with nothing at all, output stops after the charset step.
        if (entries.Count == 0 && keyedItems.Count == 0)
            return;

        if (entries.Count == 0)
        {
            keyedItems.Serialize( state, writer );
            return;
        }

        if (keyedItems.Count == 0)
        {
            for (int i = 0; i < entries.Count - 1; i++)
            {
                ((ITextSerializer)entries[i]).Serialize( state, writer );
                writer.WriteLine();
            }
            ((ITextSerializer)entries[entries.Count - 1]).Serialize( state, writer );
            return;
        }

        for (int i = 0; i < entries.Count; i++)
        {
            ((ITextSerializer)entries[i]).Serialize( state, writer );
            writer.WriteLine();
        }
        keyedItems.Serialize( state, writer );
    }

    /// <summary>
    /// Wraps the serialized text in a document named after this collection, encoded with the stored
    /// encoding or with UTF-8 when none is set.
    /// </summary>
    public EncodedTextDocument ToPart( LayoutState state )
    {
        string text = Serialize( state );
        return new EncodedTextDocument( GetName(), text, encoding ?? Encoding.UTF8 );
    }

    public IEnumerator<INamed> GetEnumerator()
    {
        return new Enumerator2( this );
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private sealed partial class Enumerator2 : IEnumerator<INamed>, IDisposable, IEnumerator, IDisposeNotifier
    {
        /// <summary>
        /// The collection being walked; Dispose sets it to null.
        /// </summary>
        private PropertyCollection owner;
        /// <summary>
        /// Index of the last entry returned, -1 before any; itemIndex plays the same role for
        /// keyedItems.
        /// </summary>
        private int entryIndex;
        private int itemIndex;
        private INamed current;
        private bool disposed;
        /// <summary>
        /// Number of items already returned. MoveNext compares it with owner.Count on every call:
        /// equality ends the walk, and a collection that has shrunk below it throws.
        /// </summary>
        private int position;
        private EventHandler disposedHandler;

        internal Enumerator2( PropertyCollection owner )
        {
            if (owner == null)
                throw new ArgumentNullException( StringTable.Lookup( 678467747 ) );
            this.owner = owner;
            entryIndex = -1;
            itemIndex = -1;
            current = null;
            disposed = false;
            position = 0;
        }

        /// <summary>
        /// Yields the charset, then entries, then keyed items. With an encoding, one entry and one
        /// keyed item (Count 3): call one yields the charset, call two moves entryIndex from -1 to
        /// 0, call three finds no more entries and sets itemIndex to 0, and call four sees position
        /// 3 equal to Count and returns false.
        /// </summary>
        public bool MoveNext()
        {
            // IsReady guards MoveNext, Reset and Current, which throw ObjectDisposedException when
            // it reports true.
            if (IsReady())
                throw new ObjectDisposedException( StringTable.Lookup( 678467768 ) );

            if (position == owner.Count)
            {
                current = null;
                return false;
            }
            if (position > owner.Count)
                throw new InvalidOperationException( string.Format( StringTable.Lookup( 678467714 ), position, owner.Count ) );

            // The first step picks the first non-empty source; later steps advance through entries
            // before keyed items.
            if (position == 0)
            {
                position++;
                if (owner.encoding != null)
                {
                    current = new CssCharsetRule( owner.encoding );
                    return true;
                }
                if (owner.entries.Count > 0)
                {
                    entryIndex = 0;
                    current = owner.entries[entryIndex];
                    return true;
                }
                if (owner.keyedItems.Count > 0)
                {
                    itemIndex = 0;
                    current = owner.keyedItems[itemIndex];
                    return true;
                }
                throw new InvalidOperationException( StringTable.Lookup( 678467660 ) );
            }

            position++;
            if (owner.entries.Count > 0 && entryIndex < owner.entries.Count - 1)
            {
                entryIndex++;
                current = owner.entries[entryIndex];
                return true;
            }
            if (owner.keyedItems.Count > 0 && itemIndex < owner.keyedItems.Count - 1)
            {
                itemIndex++;
                current = owner.keyedItems[itemIndex];
                return true;
            }
            throw new InvalidOperationException( StringTable.Lookup( 678469518 ) );
        }

        /// <summary>
        /// Restores the state the constructor sets, so the next MoveNext starts again from the
        /// charset.
        /// </summary>
        public void Reset()
        {
            if (IsReady())
                throw new ObjectDisposedException( StringTable.Lookup( 678467768 ) );
            entryIndex = -1;
            itemIndex = -1;
            current = null;
            position = 0;
        }

        public INamed Current
        {
            get
            {
                if (IsReady())
                    throw new ObjectDisposedException( StringTable.Lookup( 678467768 ) );
                return current;
            }
        }

        /// <summary>
        /// Only the first call has effect. It drops the owner and current references, raises
        /// disposedHandler if one is attached, and only then marks the enumerator disposed.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            current = null;
            owner = null;
            disposedHandler?.Invoke( this, EventArgs.Empty );
            disposed = true;
        }
    }
}
