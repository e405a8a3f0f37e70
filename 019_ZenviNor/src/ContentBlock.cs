/*
 * Holds an element's state in protected fields, several of which are exposed through plain
 * getters. Equality rests on identifier alone: Equals compares it with the other element's
 * GetLevel value and GetHashCode hashes it. Link files an element into pendingChildren when it is
 * owned and into children otherwise, and IsRoot and IsLeaf test those lists for entries.
 * ResolveReference reads a tagged integer through an IStringLookup and exchanges it for an element
 * via an ILayerStore. ReadKey joins the values at tags 0 and 12 into a 64-bit key with the same
 * layout as MakeKey.
 */
using System;
using System.Collections.Generic;

internal abstract class ContentBlock : IMeshElement, IContextFactory
{
    #region Protected Fields

    protected TextRun2[] textRuns;
    protected ImageRun[] imageRuns;
    protected PageHeader header;
    protected ColorChannelKind footer;
    protected IDimensionalStyle layout;
    protected int pageCount;
    protected IMetadataReader margins;
    protected PropertySource styleSheet;
    protected IFlagSet documentInfo;
    protected bool isLocked;
    protected string title;
    protected TableSettings tableSettings;
    protected int tableCount;
    protected BorderStyle2 borderStyle;
    protected ColorScheme colorScheme;
    protected FontSettings fontSettings;
    protected int fontCount;
    protected TableCell[] tableCells;
    protected int identifier;
    protected TableRow[] tableRows;
    protected GridSettings gridSettings;
    protected BlendKind paragraphStyle;
    protected int listCount;
    protected ListItem[] listItems;
    protected IPointArrayProvider referenceTable;
    protected int referenceCount;
    protected BookmarkIndex bookmarkIndex;
    protected ICadNode hyperlinkIndex;
    private ILayerStore layerStore;
    protected IStringLookup byteReader;
    /// <summary>
    /// Elements linked as not owned; IsLeaf is true whenever this list has any entry.
    /// </summary>
    protected List<IMeshElement> children = new List<IMeshElement>();
    /// <summary>
    /// Elements linked with isOwnedObject true; IsRoot is true whenever this list has any entry.
    /// </summary>
    protected List<IMeshElement> pendingChildren = new List<IMeshElement>();

    #endregion

    protected ContentBlock()
    {
    }

    protected abstract int ReadValue(ContextScope scope, IStringLookup reader);

    protected abstract void WriteValue(ContextScope scope);

    #region Public Methods

    public PageHeader GetNormals()
    {
        return header;
    }

    public ColorChannelKind GetFooter()
    {
        return footer;
    }

    public IDimensionalStyle GetLayout()
    {
        return layout;
    }

    public IMetadataReader GetMaterial()
    {
        return margins;
    }

    public IFlagSet GetBounds()
    {
        return documentInfo;
    }

    public bool IsLeaf()
    {
        return children.Count > 0;
    }

    public bool IsRoot()
    {
        return pendingChildren.Count > 0;
    }

    public ColorScheme GetLayer()
    {
        return colorScheme;
    }

    public FontSettings GetFontSettings()
    {
        return fontSettings;
    }

    public int GetIndex()
    {
        return fontCount;
    }

    public PropertySource GetTransform()
    {
        return styleSheet;
    }

    public int GetLevel()
    {
        return identifier;
    }

    public BlendKind GetColors()
    {
        return paragraphStyle;
    }

    public IPointArrayProvider GetReferenceTable()
    {
        return referenceTable;
    }

    public ICadNode GetCurve()
    {
        return hyperlinkIndex;
    }

    public void Link(IMeshElement item, bool isOwnedObject)
    {
        if (item == null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        // Contains goes through Equals, so a ContentBlock whose identifier is already in the
        // chosen list is skipped; only that list is checked, so one item can end up in both.
        var ownedObjects = isOwnedObject ? pendingChildren : children;
        if (!ownedObjects.Contains(item))
        {
            ownedObjects.Add(item);
        }
    }

    #endregion

    #region Object Overrides

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        return obj is IMeshElement element && identifier.Equals(element.GetLevel());
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return identifier.GetHashCode();
    }

    #endregion

    #region Private Methods

    private T ResolveReference<T>(ILayerStore documentObjects, IStringLookup reader, ContextScope scope, int tag, bool shouldBeInDictionary) where T : class, IMeshElement
    {
        T result = null;
        // When HasFlag is true for the tag, nothing is read and null is returned.
        if (!reader.HasFlag(scope, tag, true))
        {
            int num;
            try
            {
                num = reader.GetIntValue(scope, tag);
            }
            catch (FormatException)
            {
                return null;
            }

            // The sign is dropped, so -5 and 5 resolve the same object, and Math.Abs throws
            // OverflowException for int.MinValue; zero, or a result that is not a T, gives null.
            if (num != 0 && documentObjects.Exchange(Math.Abs(num), this, shouldBeInDictionary) is T t)
            {
                result = t;
            }
        }

        return result;
    }

    #endregion

    #region Static members

    /// <summary>
    /// a fills the high 32 bits and b is added sign-extended, so MakeKey(1, 2) = 4294967298 but
    /// MakeKey(1, -1) = 4294967295.
    /// </summary>
    public static Int64 MakeKey(Int32 a, Int32 b)
    {
        Int64 highValue = ((Int64)a) << 32;
        Int64 lowValue = (Int64)b;
        return highValue + lowValue;
    }

    public static Int64 ReadKey(ContextScope scope, IStringLookup reader)
    {
        Int64 handle = 0;
        // A FormatException on the high word is not caught and reaches the caller, unlike the low
        // word read below.
        handle = reader.GetIntValue(scope, 0);
        handle = handle << 32;
        Int32 loWord = 0;
        try
        {
            loWord = reader.GetIntValue(scope, 12);
        }
        catch (FormatException)
        {
            loWord = 0;
        }

        handle += loWord;
        return handle;
    }

    #endregion
}
