/*
 * A style-set node whose fill, line and font getters return fresh defaults (a new
 * DefaultFillFormat, a new LineFormat, or null) and whose matching Assign overloads discard the
 * value passed in. It also keeps a header, a footer entry and a string-keyed dictionary of
 * entries, and cloning copies the footer.
 */
using System.Collections.Generic;

/// <summary>
/// The simple implementation of the <see cref="IPartialStyleSet"/> interface, that returns default values.
/// </summary>
internal sealed class StyleContainer : CloneableNode3, IPartialStyleSet
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public StyleContainer()
    {
        // Do nothing.
    }

    /// <summary>
    /// Creates a copy of this node.
    /// </summary>
    internal override CloneableNode3 Clone(bool isClone, INodeReplacer importContext)
    {
        // The clone gets its own copy of the footer rather than the original object; Footer() is
        // dereferenced directly, so a footer must be set before Clone runs.
        StyleContainer clone = (StyleContainer)base.Clone(isClone, importContext);
        clone.Footer(Footer().Copy());
        return clone;
    }

    public FillStyle3 Brush()
    {
        return new DefaultFillFormat();
    }

    /// <summary>
    /// The Assign setters are no-ops, so the getters keep returning defaults.
    /// </summary>
    public void Assign(FillStyle3 value)
    {
        return;
    }

    public LineFormat Pen()
    {
        return new LineFormat();
    }

    public void Assign(LineFormat value)
    {
        return;
    }

    public ServiceContainer Font()
    {
        return null;
    }

    public void Assign(ServiceContainer value)
    {
        return;
    }

    internal ChoiceSetThirteen Header()
    {
        return mHeader;
    }
    internal void Header(ChoiceSetThirteen value)
    {
        mHeader = value;
    }

    internal ArchiveEntry Footer()
    {
        return mFooter;
    }

    internal void Footer(ArchiveEntry value)
    {
        mFooter = value;
    }

    internal override ShapeType2 Kind()
    {
        return ShapeType2.Container;
    }

    internal Dictionary<string, ArchiveEntry> GetEntries()
    {
        return mEntries;
    }

    private ChoiceSetThirteen mHeader;
    private ArchiveEntry mFooter;
    private readonly Dictionary<string, ArchiveEntry> mEntries = new Dictionary<string, ArchiveEntry>();
}
