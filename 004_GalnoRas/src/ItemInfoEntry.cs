/*
 * Holds the fields of an "infe" record and reads or writes them in one fixed order: item ID,
 * protection index, four-character item type, item name, then strings that depend on the type. The
 * layout is handled only when GetMode returns 2 or more; mode 2 stores the ID in two bytes and
 * mode 3 in four. A "mime" entry adds content type and encoding, a "uri " entry adds a URI, and
 * any other type stops after the name.
 */
using System;
using System.IO;

/// <summary>
/// The item info entry ("infe") record.
/// </summary>
internal sealed class ItemInfoEntry : HeaderedRecord
{
    private uint itemId;

    private ushort itemProtectionIndex;

    private string itemType;

    private string itemName;

    private string contentType;

    private string contentEncoding;

    private string itemUri;

    internal ItemInfoEntry(uint itemId, string itemType, string contentType, HeifMetadataReader reader)
        : base("infe", 2, 0, reader)
    {
        // The type must be exactly four characters, so "uri " keeps its trailing space and "mime"
        // fits the checks in ReadPayload and WritePayload.
        Guard.ThrowIfNullOrEmpty(itemType, "itemType");
        if (itemType.Length != 4)
        {
            throw new ArgumentException("The length of the ItemType field must be 4");
        }

        // Name, encoding, URI and protection index stay at their defaults until ReadPayload fills
        // them, since their setters are private and only called there.
        SetItemId(itemId);
        SetItemType(itemType);
        SetContentType(contentType);
        byvp(true);
    }

    /// <summary>
    /// Gets the item ID.
    /// </summary>
    public uint ItemId()
    {
        return this.itemId;
    }

    private void SetItemId(uint value)
    {
        this.itemId = value;
    }

    /// <summary>
    /// Gets the item protection index.
    /// </summary>
    public ushort ItemProtectionIndex()
    {
        return this.itemProtectionIndex;
    }

    private void SetItemProtectionIndex(ushort value)
    {
        this.itemProtectionIndex = value;
    }

    /// <summary>
    /// Gets the item type.
    /// </summary>
    public string ItemType()
    {
        return this.itemType;
    }

    private void SetItemType(string value)
    {
        this.itemType = value;
    }

    /// <summary>
    /// Gets the item name.
    /// </summary>
    public string ItemName()
    {
        return this.itemName;
    }

    private void SetItemName(string value)
    {
        this.itemName = value;
    }

    /// <summary>
    /// Gets the content type.
    /// </summary>
    public string ContentType()
    {
        return this.contentType;
    }

    private void SetContentType(string value)
    {
        this.contentType = value;
    }

    /// <summary>
    /// Gets the content encoding.
    /// </summary>
    public string ContentEncoding()
    {
        return this.contentEncoding;
    }

    private void SetContentEncoding(string value)
    {
        this.contentEncoding = value;
    }

    /// <summary>
    /// Gets the item URI type.
    /// </summary>
    public string ItemUri()
    {
        return this.itemUri;
    }

    private void SetItemUri(string value)
    {
        this.itemUri = value;
    }

    /// <summary>
    /// Loads the data of the entry fields.
    /// </summary>
    protected override void ReadPayload()
    {
        base.ReadPayload();

        if (this.GetMode() >= 2)
        {
            // Reading starts from GetOffset regardless of where the stream was left.
            this.byvu().Seek(this.GetOffset(), SeekOrigin.Begin);

            if (this.GetMode() == 2)
            {
                // Mode 2 reads a two-byte ID through arhh and mode 3 a four-byte one through arhd;
                // modes above 3 read no ID and keep the current value.
                this.SetItemId(this.byvt().arhh(this.byvu(), 2));
            }
            else if (this.GetMode() == 3)
            {
                this.SetItemId(this.byvt().arhd(this.byvu(), 4));
            }

            this.SetItemProtectionIndex(this.byvt().arhh(this.byvu(), 2));
            this.SetItemType(this.byvt().arhc(this.byvu(), 4));
            this.SetItemName(this.byvr(this.byvu()));
            // The string comparisons are ordinal and case-sensitive, so a type of "MIME" is read
            // as a plain entry with no extra strings.
            if (this.ItemType() == "mime")
            {
                this.SetContentType(this.byvr(this.byvu()));
                this.SetContentEncoding(this.byvr(this.byvu()));
                return;
            }

            if (this.ItemType() == "uri ")
            {
                this.SetItemUri(this.byvr(this.byvu()));
            }
        }
    }

    /// <summary>
    /// Writes the entry data to the specified stream.
    /// </summary>
    /// <param name="packageFile">
    /// The <see cref="Stream"/> to write to.
    /// </param>
    protected override void WritePayload(Stream packageFile)
    {
        // The write order must match ReadPayload field for field; below mode 2 the base writer is
        // used instead.
        if (this.GetMode() >= 2)
        {
            if (this.GetMode() == 2)
            {
                // The cast keeps only the low 16 bits, so an ID of 70000 is written as 4464.
                this.byvt().arhb(packageFile, (ushort)this.ItemId());
            }
            else if (this.GetMode() == 3)
            {
                this.byvt().arhb(packageFile, this.ItemId());
            }

            this.byvt().arhb(packageFile, this.ItemProtectionIndex());
            this.byvt().arhb(packageFile, this.ItemType());
            this.byvo(packageFile, this.ItemName());
            if (this.ItemType() == "mime")
            {
                this.byvo(packageFile, this.ContentType());
                this.byvo(packageFile, this.ContentEncoding());
                return;
            }

            if (this.ItemType() == "uri ")
            {
                this.byvo(packageFile, this.ItemUri());
                return;
            }
        }
        else
        {
            base.WritePayload(packageFile);
        }
    }
}
