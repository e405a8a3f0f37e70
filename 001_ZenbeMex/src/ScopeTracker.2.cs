using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// Maintains a stack of context frames.
/// </summary>
internal sealed class ScopeTracker
{
    /// <summary>
    /// Creates a new instance of the tracker.
    /// </summary>
    internal ScopeTracker(bool stopAtSevereOnly)
    {
        m_stopAtSevereOnly = stopAtSevereOnly;
    }

    /// <summary>
    /// Pops the last frame.
    /// </summary>
    internal void EndScope()
    {
        // Popping with no open scope throws, so each EndScope must pair with an earlier push.
        ContextFrame filter = m_filters.Pop();
        // Frames are completed only when the tracker was not created to stop at severe problems
        // only.
        if (!m_stopAtSevereOnly)
            filter.Complete();
    }

    /// <summary>
    /// Applies the default properties to the specified paragraph.
    /// </summary>
    internal void ApplyParagraphDefault(Paragraph block)
    {
        ApplyParagraph(block, PropertyBag5.Default2);
    }

    /// <summary>
    /// Applies the properties to the specified paragraph in the current frame.
    /// </summary>
    internal void ApplyParagraph(Paragraph block, PropertyBag5 properties)
    {
        // With no open scope the properties are silently ignored.
        if (m_filters.Count == 0)
            return;

        m_filters.Peek().Apply(block, new CellBorders3(properties));
    }

    /// <summary>
    /// Applies the properties to the specified table in the current frame.
    /// </summary>
    internal void ApplyTable(Table block, PropertyBag5 properties)
    {
        if (m_filters.Count == 0)
            return;

        m_filters.Peek().Apply(block, new CellBorders3(properties));
    }

    private readonly bool m_stopAtSevereOnly;
    private readonly Stack<ContextFrame> m_filters = new Stack<ContextFrame>();
}
