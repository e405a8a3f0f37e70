/*
 * Wraps a PolygonBase and collects the MatrixBlock values it loads. Initialize moves the shape to
 * the origin and parses its text through the supplied importer. Equals adds an ordered comparison
 * of the collected blocks to the base check.
 */
using System.Collections.Generic;
using ZenviNor.Primitives;

internal sealed class CadEntityLoader : PolygonBase
{
    private readonly VersionParser importer;

    /// <summary>
    /// Live list shared with callers: GetEntities returns this same instance, and SetEntities swaps
    /// in the caller's list.
    /// </summary>
    private List<MatrixBlock> items = new List<MatrixBlock>();

    public CadEntityLoader(VersionParser importer)
    {
        this.importer = importer;
    }

    public List<MatrixBlock> GetEntities() => items;

    public void SetEntities(List<MatrixBlock> value)
    {
        items = value;
    }

    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923330941);
    }

    public override void Initialize(string text, List<int> glyphIds,
        List<float> glyphOffsets, List<string> adjustedGlyphs)
    {
        base.Initialize(text, glyphIds, glyphOffsets, adjustedGlyphs);
        // The fourth coordinate is 1, so the origin is given as a point rather than a direction.
        SetPosition(new Point3D(0d, 0d, 0d, 1d));
        ValueNode node = ResourceLoader2.LoadResource(text, importer);
        // Any other result from the loader is dropped, so text that doesn't yield a MatrixBlock
        // leaves the list unchanged.
        if (node is MatrixBlock block)
        {
            items.Add(block);
        }
    }

    public override bool Equals(object other)
    {
        if (!base.Equals(other))
        {
            return false;
        }

        if (!(other is CadEntityLoader loader))
        {
            return false;
        }

        return ValueNode.SequenceEquals<MatrixBlock>(items, loader.items);
    }

    /// <summary>
    /// Uses only the base hash. That stays consistent with Equals, which never succeeds unless
    /// base.Equals does.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
