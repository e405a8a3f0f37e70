/*
 * Holds a text layer's text as an editable list of entries and writes it back on Save. The
 * constructor builds the list from the runs of the layer's outlines. Add and InsertAt cut each new
 * entry into parts after every trim character, and RemoveAt drops one part. The layer does not
 * change until Save, which checks the layer and licence state, appends the trailing suffix and
 * applies the runs to the outlines. It then replaces the layer data, sets the joined text and
 * re-rasterizes the layer.
 */
using SelneNo.CoreExceptions.ImageFormats;
using System.Collections.Generic;
using System.ComponentModel;

[Label]
internal sealed class EntryCollection3 : EntryCollectionBase
{
    private readonly List<IDocumentMetadata> entries;
    private readonly TextLayer layer;

    #region Constructors

    /// <summary>
    /// With a null image the list starts empty and no layer is kept, so a later Save throws
    /// PsdImageException.
    /// </summary>
    public EntryCollection3(TextLayer image)
    {
        if (image != null)
        {
            this.layer = image;
            this.entries = new List<IDocumentMetadata>(TextRunFactory.CreateRuns(this.layer.GetOutlines()));
        }
        else
        {
            this.entries = new List<IDocumentMetadata>();
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns a new array on each call, so changing the array does not change the collection, but
    /// the entries themselves are shared.
    /// </summary>
    public IDocumentMetadata[] EntryArray()
    {
        return this.entries.ToArray();
    }

    public string Text()
    {
        return TextRunFactory.JoinRunText(this.entries.ToArray());
    }

    #endregion

    #region Methods

    #region Public Methods

    public IDocumentMetadata CreateEntry()
    {
        return new DocumentTextBlock();
    }

    /// <summary>
    /// A null formatter or null settings fall back to fresh defaults. The blocks are only returned,
    /// not added, so pass them to Add or InsertAt to include them.
    /// </summary>
    public IDocumentMetadata[] CreateEntries(string[] texts, EntryFormatter formatter, IRenderSettings2 settings)
    {
        if (formatter == null)
        {
            formatter = new ExportOptions2();
        }

        if (settings == null)
        {
            settings = new PsdExportOptions();
        }

        List<IDocumentMetadata> contentList = new List<IDocumentMetadata>();

        foreach (string content in texts)
        {
            IDocumentMetadata currentContent = new DocumentTextBlock(content, formatter, settings);
            contentList.Add(currentContent);
        }

        return contentList.ToArray();
    }

    public void Save()
    {
        if (this.layer == null)
        {
            throw new PsdImageException(StringTable.GetString(1522740288));
        }

        ImageBlock3 licenseState = ContainerHelper.ResolveBlock(this.layer);

        // Throws when the block state is not None or the level is not PermanentLite, and in
        // addition the state is not Evaluation and the layer's compression is not Raw.
        if (licenseState != ImageBlock3.None || ResourceLoader2.Create() != LicenseLevel.PermanentLite)
        {
            if (licenseState != ImageBlock3.Evaluation && this.layer.GetCompression() != ColorTransformContext.Raw)
            {
                throw new LicenseException(typeof(PsdTextLayerEditor), this, StringTable.GetString(1522740257));
            }
        }

        // Runs before the snapshot is taken, so the suffix is part of the runs written back.
        this.EnsureTrailingNewLine();

        IDocumentMetadata[] contents = this.entries.ToArray();

        // The outlines are updated before they are passed to ReplaceLayerData. The backend casts
        // throw InvalidCastException for any other editor type.
        TextRunFactory.ApplyRuns(this.layer.GetOutlines(), contents);

        ((PsdTextLayerEditor)this.layer.GetTextBackend()).ReplaceLayerData(this.layer.GetOutlines());
        this.layer.SetFontName(TextRunFactory.JoinRunText(contents));
        ((PsdTextLayerEditor)this.layer.GetTextBackend()).RasterizeLayer(false);
        this.layer.IsPreviewCached = true;
    }

    public void Add(IDocumentMetadata entry)
    {
        foreach (IDocumentMetadata part in this.SplitEntry(entry))
        {
            this.entries.Add(part);
        }
    }

    /// <summary>
    /// Parts are inserted at index, index+1 and so on, in order. index must lie between 0 and
    /// Count, or List.Insert throws.
    /// </summary>
    public void InsertAt(IDocumentMetadata entry, int index)
    {
        List<IDocumentMetadata> parts = this.SplitEntry(entry);

        for (int i = 0; i < parts.Count; i++)
        {
            this.entries.Insert(index + i, parts[i]);
        }
    }

    public void RemoveAt(int index)
    {
        this.entries.RemoveAt(index);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// An empty list first gets one empty block, so a last entry always exists before its title is
    /// checked.
    /// </summary>
    private void EnsureTrailingNewLine()
    {
        if (this.entries.Count == 0)
        {
            this.entries.Add(new DocumentTextBlock());
        }

        IDocumentMetadata psContent = this.entries[this.entries.Count - 1];

        if (!psContent.GetTitle().EndsWith(StringTable.GetString(1522931345)))
        {
            psContent.SetTitle(psContent.GetTitle() + StringTable.GetString(1522931345));
        }
    }

    /// <summary>
    /// Cuts after each character that trims away to nothing and keeps that character at the end of
    /// its part. For example, if space is a trim character, "ab cd" becomes "ab " and "cd".
    /// </summary>
    private List<IDocumentMetadata> SplitEntry(IDocumentMetadata entry)
    {
        List<IDocumentMetadata> result = new List<IDocumentMetadata>();
        string current = string.Empty;

        for (int i = 0; i < entry.GetTitle().Length; i++)
        {
            string symbol = entry.GetTitle()[i].ToString();
            current += symbol;

            if (symbol.Trim(TextLayoutHelper.GetTrimChars()) == string.Empty)
            {
                result.Add(new DocumentTextBlock(entry, current));
                current = string.Empty;
            }
        }

        // Adds the leftover tail, or one empty part when the title is empty so the entry is not
        // lost. A title that ends in a trim character adds no empty tail.
        if (!string.IsNullOrEmpty(current) || string.IsNullOrEmpty(entry.GetTitle()))
        {
            result.Add(new DocumentTextBlock(entry, current));
        }

        return result;
    }

    #endregion Private Methods

    #endregion
}
