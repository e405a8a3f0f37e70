using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
internal sealed class CdrStyleCollection
{
    private BlockList parent;

    private int id;

    private CdrStyle[] styles;

    private List<int> colorIndices;

    private List<StreamSegment2> entries;

    /// <summary>
    /// Gets or sets the parent.
    /// </summary>
    [Serialized]
    public BlockList Parent
    {
        get
        {
            return this.parent;
        }

        set
        {
            this.parent = value;
        }
    }

    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    [Serialized]
    public int Id
    {
        get
        {
            return this.id;
        }

        set
        {
            this.id = value;
        }
    }

    /// <summary>
    /// Gets or sets the styles.
    /// </summary>
    [Serialized]
    public CdrStyle[] Styles
    {
        get
        {
            return this.styles;
        }

        set
        {
            this.styles = value;
        }
    }

    /// <summary>
    /// Gets the color indices.
    /// </summary>
    public List<int> GetColorIndices()
    {
        return this.colorIndices;
    }

    /// <summary>
    /// Sets the color indices.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetColorIndices(List<int> value)
    {
        this.colorIndices = value;
    }

    /// <summary>
    /// Gets the entries.
    /// </summary>
    public List<StreamSegment2> GetEntries()
    {
        return this.entries;
    }

    /// <summary>
    /// Sets the entries.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetEntries(List<StreamSegment2> value)
    {
        this.entries = value;
    }
}
