/*
 * Builds the block record for an application-id table and writes it out. CollectReferences fills
 * the entry list with one code-2 entry per AppIdTableRecord in the collection, keyed by its start
 * position and sorted by handle. It then places a code-4 entry with index 0 and handle 0 first.
 * Close writes the table's xdata, runs the hook methods, then writes a zero, the number of code-2
 * entries and every entry in list order. If Close runs before CollectReferences the list is empty,
 * so it writes a count of 0 and no entries. The nested helper caches its delegates in static
 * fields shared by all instances.
 */
#pragma warning disable

internal class AppIdTableBlock : CadObjectRecord3
{
    private readonly ZenviNor.FileFormats.Cad.CadTables.CadAppIdTableObject appIdTable;
    
    /// <summary>
    /// Filled by CollectReferences and emitted by OnInitialize; the constructor starts it empty.
    /// </summary>
    private System.Collections.Generic.List< HandleEntry>  entries;
    
    public AppIdTableBlock( BitWriter5 manager, ZenviNor.FileFormats.Cad.CadTables.CadAppIdTableObject data, DimensionData dimensionData) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.APPID_BLOCK, dimensionData)
    {
        this.SetBuffer( manager);
        this.SetEntries( new System.Collections.Generic.List< HandleEntry>());
        this.appIdTable =  data;
    }
    
    public override void Close()
    {
        this.WriteXData( this.appIdTable.XdataContainer);
        this.OnPreWrite();
        this.WriteInteger( 0);
        this.OnWriteHeader();
        this.OnWriteBody();
        // Only code-2 entries are counted, so the leading code-4 entry is written but not counted:
        // three app ids give a count of 3 and four written entries.
        int handlesCount = this.CountActiveEntries();
        this.WriteInteger( handlesCount);
        this.OnInitialize();
    }
    
    public override void CollectReferences( ItemCollection12 collection)
    {
        foreach (CadObjectRecord3 item in collection)
        {
            // A fresh matcher per item carries the current owner into the Find predicate.
            AppIdTableBlock.AppIdOwnerMatcher matcher = new AppIdTableBlock.AppIdOwnerMatcher();
            matcher.Owner = item as AppIdTableRecord;
            if (matcher.Owner == null)
                continue;
            
            // Entries are matched by code 2 and handle, so an owner seen twice, or seen again in a
            // second call, adds no duplicate entry.
            HandleEntry entry = this.GetEntries().Find( new System.Predicate< HandleEntry>( matcher.MatchesOwner));
            if (entry == null)
            {
                HandleEntry newEntry = new HandleEntry();
                newEntry.SetCode( 2);
                // The index comes from CountSignificantBytes of the same start position that is
                // used as the handle.
                newEntry.SetIndex( this.CountSignificantBytes( matcher.Owner.GetStartPosition()));
                newEntry.SetHandle( matcher.Owner.GetStartPosition());
                entry = newEntry;
                this.GetEntries().Add( entry);
            }
        }
        this.GetEntries().Sort( AppIdTableBlock.AppIdEntryComparers.HandleComparison ?? (AppIdTableBlock.AppIdEntryComparers.HandleComparison = new System.Comparison< HandleEntry>( AppIdTableBlock.AppIdEntryComparers.Instance.CompareByHandle)));
        {
            // Checking for an existing placeholder keeps repeated calls from adding a second one.
            HandleEntry emptyEntry = this.GetEntries().Find( AppIdTableBlock.AppIdEntryComparers.EmptyEntryFinder ?? (AppIdTableBlock.AppIdEntryComparers.EmptyEntryFinder = new System.Predicate< HandleEntry>(AppIdTableBlock.AppIdEntryComparers.Instance.IsEmptyTypeFour)));
            if (emptyEntry == null)
            {
                HandleEntry placeholder = new HandleEntry();
                placeholder.SetCode( 4);
                placeholder.SetIndex( 0);
                placeholder.SetHandle( 0L);
                emptyEntry = placeholder;
                // The placeholder is inserted at index 0 after the sort, so it leads the list
                // whatever the other handles are.
                this.GetEntries().Insert( 0, emptyEntry);
            }
        }
    }
    
    protected System.Collections.Generic.List< HandleEntry> GetEntries()
    {
        return this.entries;
    }
    
    protected void SetEntries(System.Collections.Generic.List<HandleEntry> value)
    {
        this.entries =  value;
    }
    
    protected virtual void OnPreWrite()
    {
    }
    
    protected virtual void OnWriteHeader()
    {
    }
    
    protected virtual void OnWriteBody()
    {
    }
    
    protected virtual int CountActiveEntries()
    {
        System.Collections.Generic.List< HandleEntry> list = this.GetEntries();
        System.Predicate< HandleEntry> del = AppIdTableBlock.AppIdEntryComparers.TypeTwoFinder;
        if ((del == null))
        {
            del =  new System.Predicate< HandleEntry>( AppIdTableBlock.AppIdEntryComparers.Instance.IsTypeTwoEntry);
            AppIdTableBlock.AppIdEntryComparers.TypeTwoFinder =  del;
        }
        
        return list.FindAll( del).Count;
    }
    
    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in this.GetEntries())
        {
            this.WriteHandleEntry( entry);
        }
    }
    
    private sealed class AppIdOwnerMatcher
    {
        public AppIdTableRecord Owner;
        
        internal bool MatchesOwner(HandleEntry handle)
        {
            // Entries with any code other than 2 never match, so the zero-handle placeholder can't
            // be mistaken for an owner.
            if  (handle.GetCode() != 2)
            {
                return  false;
            }
            
            return (handle.GetHandle() == this.Owner.GetStartPosition());
        }
    }
    
    [System.Serializable]
    private sealed class AppIdEntryComparers
    {
        public static System.Comparison< HandleEntry> HandleComparison;
        
        public static System.Predicate< HandleEntry> EmptyEntryFinder;
        
        public static System.Predicate< HandleEntry> TypeTwoFinder;
        
        public static readonly AppIdTableBlock.AppIdEntryComparers Instance = new AppIdTableBlock.AppIdEntryComparers();
        
        internal int CompareByHandle(HandleEntry a1, HandleEntry a2)
        {
            return a1.GetHandle().CompareTo( a2.GetHandle());
        }
        
        internal bool IsEmptyTypeFour(HandleEntry handle)
        {
            // All three values must match; a code-4 entry with any nonzero index or handle is not
            // treated as the placeholder.
            return ((handle.GetCode() == 4) && (handle.GetIndex() == 0) && (handle.GetHandle() == 0L));
        }
        
        internal bool IsTypeTwoEntry(HandleEntry handle)
        {
            return (handle.GetCode() == 2);
        }
    }
}
