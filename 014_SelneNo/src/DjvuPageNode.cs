using System;
using System.Collections.Generic;

using SelneNo.FileFormats.Djvu;

/// <summary>
/// Bookmark node that links to a page of a DjVu image.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class DjvuPageNode
{
    /// <summary>
    /// The name.
    /// </summary>
    [Serialized]
    private string nameField;

    /// <summary>
    /// The page id.
    /// </summary>
    [Serialized]
    private string idField;

    /// <summary>
    /// The child nodes.
    /// </summary>
    [Serialized]
    private DjvuPageNode[] childrenField;

    /// <summary>
    /// The parent node.
    /// </summary>
    [Serialized]
    private DjvuPageNode parentField;

    /// <summary>
    /// The page.
    /// </summary>
    [Serialized]
    private DjvuPage page;

    /// <summary>
    /// The image.
    /// </summary>
    [Serialized]
    private DjvuImage image;

    /// <summary>
    /// Initializes a new instance of the <see cref="DjvuPageNode"/> class.
    /// </summary>
    [DefaultConstructor]
    private protected DjvuPageNode()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DjvuPageNode"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="parent">The parent.</param>
    /// <param name="name">The name.</param>
    /// <param name="id">The page id.</param>
    /// <param name="children">The child nodes.</param>
    public DjvuPageNode(
        DjvuImage image,
        DjvuPageNode parent,
        string name,
        string id,
        DjvuPageNode[] children)
    {
        this.image = image;
        this.parentField = parent;
        this.nameField = name;
        this.idField = id;
        this.childrenField = children;
        // Init runs last, since it needs the image and id set; a bad id makes the constructor
        // throw.
        this.Init();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DjvuPageNode"/> class.
    /// </summary>
    /// <param name="brainStream">The stream.</param>
    /// <param name="objImage">The image.</param>
    /// <param name="parent">The parent.</param>
    internal DjvuPageNode(ChunkReader brainStream, DjvuImage objImage, DjvuPageNode parent)
    {
        this.image = objImage;
        this.parentField = parent;
        // Load reads this node and then, recursively, all its descendants, so the stream ends
        // after the whole subtree.
        this.Load(brainStream);
        this.Init();
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The system.string.</returns>
    public string GetName()
    {
        return this.nameField;
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="name">The name.</param>
    private void SetName(string name)
    {
        // The setters only write on a change; for strings != compares content.
        if (this.GetName() != name)
        {
            this.nameField = name;
        }
    }

    /// <summary>
    /// Gets the page id.
    /// </summary>
    /// <returns>The system.string.</returns>
    public string GetId()
    {
        return this.idField;
    }

    /// <summary>
    /// Sets the page id.
    /// </summary>
    /// <param name="id">The page id.</param>
    private void SetId(string id)
    {
        if (this.GetId() != id)
        {
            this.idField = id;
        }
    }

    /// <summary>
    /// Gets the child nodes.
    /// </summary>
    /// <returns>The <see cref="DjvuPageNode"/> array.</returns>
    public DjvuPageNode[] GetChildren()
    {
        return this.childrenField;
    }

    /// <summary>
    /// Sets the child nodes.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetChildren(DjvuPageNode[] value)
    {
        if (this.GetChildren() != value)
        {
            this.childrenField = value;
        }
    }

    /// <summary>
    /// Gets the parent node.
    /// </summary>
    /// <returns>The <see cref="DjvuPageNode"/>.</returns>
    public DjvuPageNode GetParent()
    {
        return this.parentField;
    }

    /// <summary>
    /// Sets the parent node.
    /// </summary>
    /// <param name="parent">The parent.</param>
    private void SetParent(DjvuPageNode parent)
    {
        if (this.GetParent() != parent)
        {
            this.parentField = parent;
        }
    }

    /// <summary>
    /// Gets the page.
    /// </summary>
    /// <returns>The <see cref="DjvuPage"/>.</returns>
    public DjvuPage GetPage()
    {
        return this.page;
    }

    /// <summary>
    /// Sets the page.
    /// </summary>
    /// <param name="page">The page.</param>
    private void SetPage(DjvuPage page)
    {
        if (this.GetPage() != page)
        {
            this.page = page;
        }
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <returns>The <see cref="DjvuImage"/>.</returns>
    public DjvuImage GetImage()
    {
        return this.image;
    }

    /// <summary>
    /// Sets the image.
    /// </summary>
    /// <param name="image">The image.</param>
    private void SetImage(DjvuImage image)
    {
        if (this.GetImage() != image)
        {
            this.image = image;
        }
    }

    /// <summary>
    /// Returns the name and page id of the node.
    /// </summary>
    /// <returns>The system.string.</returns>
    public override string ToString()
    {
        return string.Format(StringTable.GetString(1522909314), this.GetName(), this.GetId());
    }

    /// <summary>
    /// Resolves the page from the page id.
    /// </summary>
    private void Init()
    {
        int page;
        // The id is either a bare number or a number after a prefix; the prefix form parses
        // everything after the first character. A null id throws here.
        if (DjvuHelpers.TryParseInt(this.GetId(), out page) || (this.GetId().StartsWith(StringTable.GetString(1522945851))
            && DjvuHelpers.TryParseInt(this.GetId().Substring(1), out page)))
        {
            // Ids are 1-based; converted to a 0-based index, so id "1" maps to page 0.
            page--;

            // The range check uses Pages but the lookup uses DjvuPages, so both arrays are assumed
            // to be the same length.
            if (page < 0 || this.GetImage().Pages == null || page >= this.GetImage().Pages.Length)
            {
                throw new Exception(StringTable.GetString(1522910066)
                    + this.GetId());
            }

            this.SetPage(this.GetImage().DjvuPages[page]);
        }
        else
        {
            // A non-numeric id stops loading with an exception.
            throw new Exception(
                StringTable.GetString(1522910043) + this.GetId());
        }
    }

    /// <summary>
    /// Loads the node and its children from the stream.
    /// </summary>
    /// <param name="brainStream">The stream.</param>
    private void Load(ChunkReader brainStream)
    {
        // A single byte, so a node can hold at most 255 children.
        var childCount = brainStream.ReadByte();

        // Name and id lengths are 24-bit unsigned, each read just before its string.
        var textSize = brainStream.ReadUInt24();

        this.SetName(brainStream.ReadString(textSize));

        var idSize = brainStream.ReadUInt24();

        this.SetId(brainStream.ReadString(idSize));

        var childrenList = new List<DjvuPageNode>();

        for (int i = 0; i < childCount; i++)
        {
            // Children are read depth-first straight after this node's own fields, each pointing
            // back to this node as parent.
            childrenList.Add(new DjvuPageNode(brainStream, this.GetImage(), this));
        }

        this.childrenField = childrenList.ToArray();
    }
}
