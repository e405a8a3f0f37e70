/// <summary>
/// Base of a text-shaping engine working on glyph extents and layout nodes.
/// </summary>
internal abstract class ShapingEngineBase
{
    /// <summary>
    /// Derived engines supply all of these counting, copying, linking and character operations.
    /// Some work on LayoutNode11, others on ExtentItem or IMeasurable.
    /// </summary>
    internal abstract int CountGlyphs(ExtentItem item);
    internal abstract int CountCharacters(LayoutNode11 node);
    internal abstract int CountGlyphsInRange(ExtentItem item, int start, int count);
    internal abstract int CountCharactersUpTo(LayoutNode11 node, int index);
    internal abstract void CopyAttributes(IMeasurable source, IMeasurable target, int index);
    internal abstract void CopyGlyphs(ExtentItem source, ExtentItem target, int index);
    internal abstract void LinkRanges(IMeasurable first, IMeasurable second);
    internal abstract void JoinGlyphs(ExtentItem first, ExtentItem second);
    internal abstract void ResetCharacters(LayoutNode11 node);
    internal abstract char GetCharacter(LayoutNode11 node, int index);
    internal abstract void FlushCharacters(LayoutNode11 node);

    protected ShapingEngineBase()
    {
    }

    /// <summary>
    /// This returns null unless a derived engine overrides it, so callers must allow for a null
    /// result.
    /// </summary>
    internal virtual ZenbeMex.Shaping.Cluster[] GetClusters(LayoutNode11 node)
    {
        return null;
    }

    /// <summary>
    /// This does nothing by default, so derived engines need to override it only if they keep
    /// cluster data.
    /// </summary>
    internal virtual void ClearClusters(LayoutNode11 node)
    {
    }
}
