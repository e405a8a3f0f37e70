/*
 * Builds a node from a SectionedRecord: the constructor picks the node's kind from the record's
 * table GUID, then reads the Names dictionary and one CacheKey7 per group entry with a non-zero id
 * from the primary table. When the record has exactly two sections, it also creates a secondary
 * node of kind emah from the secondary table. Items built here are constructed with the node whose
 * list they join, and AddItem, RemoveItem and GetItems all work on that same list. The other
 * constructor makes an empty node with a given slot count and kind, which is how the secondary
 * node starts.
 */
using System.Collections.Generic;

internal sealed class ResourceNode
{
    /// <summary>
    /// Property bag for one entry; each getter returns exactly what its setter stored, byte arrays
    /// included, with no validation or copying.
    /// </summary>
    public sealed class EntryRecord
    {
        private string label;

        private string alias;

        private string code;

        private byte[] payload;

        private byte[] digest;

        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
        }

        public string GetAlias()
        {
            return alias;
        }

        public void SetAlias(string value)
        {
            alias = value;
        }

        public string GetCode()
        {
            return code;
        }

        public void SetCode(string value)
        {
            code = value;
        }

        public byte[] GetPayload()
        {
            return payload;
        }

        public void SetPayload(byte[] value)
        {
            payload = value;
        }

        public byte[] GetDigest()
        {
            return digest;
        }

        public void SetDigest(byte[] value)
        {
            digest = value;
        }
    }

    /// <summary>
    /// Property bag of header metadata whose setters store values unchanged; revision is the only
    /// integer field and digest the only byte array.
    /// </summary>
    public sealed class RecordHeader
    {
        private string name;

        private string author;

        private string version;

        private string comment;

        private string description;

        private string copyright;

        private string license;

        private string keywords;

        private string category;

        private string language;

        private string encoding;

        private string format;

        private string location;

        private string notes;

        private int revision;

        private string signature;

        private byte[] digest;

        private string hash;

        private string remarks;

        public string GetName()
        {
            return name;
        }

        public void SetName(string value)
        {
            name = value;
        }

        public string GetAuthor()
        {
            return author;
        }

        public void SetAuthor(string value)
        {
            author = value;
        }

        public string GetVersion()
        {
            return version;
        }

        public void SetVersion(string value)
        {
            version = value;
        }

        public string GetComment()
        {
            return comment;
        }

        public void SetComment(string value)
        {
            comment = value;
        }

        public string GetDescription()
        {
            return description;
        }

        public void SetDescription(string value)
        {
            description = value;
        }

        public string GetCopyright()
        {
            return copyright;
        }

        public void SetCopyright(string value)
        {
            copyright = value;
        }

        public string GetLicense()
        {
            return license;
        }

        public void SetLicense(string value)
        {
            license = value;
        }

        public string GetKeywords()
        {
            return keywords;
        }

        public void SetKeywords(string value)
        {
            keywords = value;
        }

        public string GetCategory()
        {
            return category;
        }

        public void SetCategory(string value)
        {
            category = value;
        }

        public string GetLanguage()
        {
            return language;
        }

        public void SetLanguage(string value)
        {
            language = value;
        }

        public string GetEncoding()
        {
            return encoding;
        }

        public void SetEncoding(string value)
        {
            encoding = value;
        }

        public string GetFormat()
        {
            return format;
        }

        public void SetFormat(string value)
        {
            format = value;
        }

        public string GetLocation()
        {
            return location;
        }

        public void SetLocation(string value)
        {
            location = value;
        }

        public string GetNotes()
        {
            return notes;
        }

        public void SetNotes(string value)
        {
            notes = value;
        }

        public int GetRevision()
        {
            return revision;
        }

        public void SetRevision(int value)
        {
            revision = value;
        }

        public string GetSignature()
        {
            return signature;
        }

        public void SetSignature(string value)
        {
            signature = value;
        }

        public byte[] GetDigest()
        {
            return digest;
        }

        public void SetDigest(byte[] value)
        {
            digest = value;
        }

        public string GetHash()
        {
            return hash;
        }

        public void SetHash(string value)
        {
            hash = value;
        }

        public string GetRemarks()
        {
            return remarks;
        }

        public void SetRemarks(string value)
        {
            remarks = value;
        }
    }

    /// <summary>
    /// Id-to-name map taken from the table's first emcz attribute holder; null when the table has
    /// none.
    /// </summary>
    public Dictionary<uint, string> Names;

    /// <summary>
    /// Set only when the source record has exactly two sections, together with hasSecondary.
    /// </summary>
    private ResourceNode secondary;

    private bool hasSecondary;

    private ItemKind2 kind;

    private SlotRecord data;

    /// <summary>
    /// Backing list shared by AddItem, RemoveItem and GetItems; duplicate ids are allowed.
    /// </summary>
    private readonly List<CacheKey7> items = new List<CacheKey7>();

    /// <summary>
    /// Null on nodes built by the count-and-kind constructor.
    /// </summary>
    public SectionedRecord Source;

    /// <summary>
    /// Creates an empty node whose slot record gets the given count and item format ceza; the
    /// record constructor uses it for the secondary node.
    /// </summary>
    public ResourceNode(int count, ItemKind2 itemKind)
    {
        SlotRecord slots = new SlotRecord();
        slots.SetCount(count);
        slots.SetItem(DataFormat.ceza);
        SetData(slots);
        SetKind(itemKind);
    }

    public ResourceNode(SectionedRecord record)
    {
        Source = record;
        // The GUID is formatted with a resource-string format and upper-cased before being
        // compared with two resource strings; a GUID matching neither yields kind emae.
        string tableGuid = record.GetTableGuid().ToString(ResourceStrings2.GetString(-923277291)).ToUpperInvariant();
        if (tableGuid == ResourceStrings2.GetString(-923273158))
        {
            SetKind(ItemKind2.emaf);
        }
        else if (tableGuid == ResourceStrings2.GetString(-923272723))
        {
            SetKind(ItemKind2.emag);
        }
        else
        {
            SetKind(ItemKind2.emae);
        }
        // FirstOrDefault plus ?. leaves Names null when no holder has descriptor emcz; a holder
        // whose value is not a Dictionary<uint, string> makes the cast throw.
        Names = (Dictionary<uint, string>)System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where<IAttributeHolder>(record.GetPrimaryTable().bsyg(), holder => holder.GetDescriptor() == EntryKind.emcz))?.GetValue();
        SlotRecord slots = new SlotRecord();
        // The slot count comes from the primary table's bsxy count and is later passed on to any
        // secondary node.
        slots.SetCount(record.GetPrimaryTable().bsxy().GetCount());
        SetData(slots);
        // Walks bsyg and bsye in step by index, so bsye must have at least as many entries as
        // bsyg; an entry with id 0 is skipped, and every kept entry must be an IEntityGroup or the
        // cast throws.
        for (int i = 0; i < record.GetPrimaryTable().bsyg().Count; i++)
        {
            if (record.GetPrimaryTable().bsye()[i].finz() != 0)
            {
                IEntityGroup group = (IEntityGroup)record.GetPrimaryTable().bsyg()[i];
                CacheKey7 item = new CacheKey7(this);
                item.SetValue(group.GetMembers());
                item.SetId(record.GetPrimaryTable().bsye()[i].finz());
                item.SetTag(group.GetValue());
                items.Add(item);
            }
        }
        // Any section count other than two ends construction here, leaving secondary null and
        // hasSecondary false.
        if (record.GetSectionCount() != 2)
        {
            return;
        }
        SetSecondary(new ResourceNode(GetData().GetCount(), ItemKind2.emah));
        SetHasSecondary(true);
        GetSecondary().SetKind(ItemKind2.emah);
        for (int j = 0; j < record.GetSecondaryTable().bsyg().Count; j++)
        {
            // Secondary entries skip both id 0 and id 2147483648; their items are owned by the
            // secondary node and go into its list.
            if (record.GetSecondaryTable().bsye()[j].finz() != 0 && record.GetSecondaryTable().bsye()[j].finz() != 2147483648u)
            {
                IEntityGroup group = (IEntityGroup)record.GetSecondaryTable().bsyg()[j];
                CacheKey7 item = new CacheKey7(GetSecondary());
                item.SetValue(group.GetMembers());
                item.SetId(record.GetSecondaryTable().bsye()[j].finz());
                item.SetTag(group.GetValue());
                GetSecondary().items.Add(item);
            }
        }
        // The secondary Names come from the secondary table the same way, null if it has no emcz
        // holder.
        GetSecondary().Names = (Dictionary<uint, string>)System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where<IAttributeHolder>(record.GetSecondaryTable().bsyg(), holder => holder.GetDescriptor() == EntryKind.emcz))?.GetValue();
    }

    public ResourceNode GetSecondary()
    {
        return secondary;
    }

    private void SetSecondary(ResourceNode value)
    {
        secondary = value;
    }

    /// <summary>
    /// True only after a two-section record built the secondary node.
    /// </summary>
    public bool GetHasSecondary()
    {
        return hasSecondary;
    }

    private void SetHasSecondary(bool value)
    {
        hasSecondary = value;
    }

    public ItemKind2 GetKind()
    {
        return kind;
    }

    internal void SetKind(ItemKind2 value)
    {
        kind = value;
    }

    public SlotRecord GetData()
    {
        return data;
    }

    private void SetData(SlotRecord value)
    {
        data = value;
    }

    public static ResourceNode CreateFrom(RecordHeader header)
    {
        return null;
    }

    /// <summary>
    /// Returns the backing list itself, not a snapshot, so callers see later changes; adding or
    /// removing items while enumerating it throws InvalidOperationException.
    /// </summary>
    public IEnumerable<CacheKey7> GetItems()
    {
        return items;
    }

    /// <summary>
    /// Builds an item owned by this node with the given key as value and the given id, but does not
    /// add it; pass it to AddItem to include it in GetItems.
    /// </summary>
    public CacheKey7 CreateItem(ItemKey key, uint id, string name)
    {
        CacheKey7 item = new CacheKey7(this);
        item.SetValue(key);
        item.SetId(id);
        return item;
    }

    /// <summary>
    /// No duplicate check: adding an item whose id already exists keeps both.
    /// </summary>
    public void AddItem(CacheKey7 item)
    {
        items.Add(item);
    }

    /// <summary>
    /// Removes only the first item with the given id; an unknown id does nothing. Example: with
    /// items of ids 5, 7, 5, RemoveItem(5) leaves ids 7, 5.
    /// </summary>
    public void RemoveItem(uint id)
    {
        CacheKey7 item = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(items, key => key.GetId() == id));
        if (item != null)
        {
            items.Remove(item);
        }
    }
}
