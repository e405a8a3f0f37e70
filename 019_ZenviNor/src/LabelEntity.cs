/*
 * Holds one text value, given directly or read from a LabelSource, and exposes it as a single
 * LabelSource segment. Both base positions are -1 when built from a plain path.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class LabelEntity : SceneNode
{
    private readonly string text;
    public LabelEntity(string linkPath)
        : base(-1, -1)
    {
        text = linkPath;
    }

    public LabelEntity(LabelSource source)
        : base(source.bodj(), source.bodk())
    {
        text = source.brfr();
    }

    [SpecialName]
    public override EntityKind GetEntityKind()
    {
        return EntityKind.Wipeout;
    }

    public string GetText()
    {
        return text;
    }

    public override IEnumerable<LabelSegment> EnumerateSegments()
    {
        // The segment repeats the stored text with -1 for both positions, whichever constructor
        // built this entity.
        yield return new LabelSource(GetText(), -1, -1);
    }

}
