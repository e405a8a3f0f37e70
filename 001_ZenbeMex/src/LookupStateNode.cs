/*
 * Works out once per instance which alignment kind the document's bbhw() text names, by checking
 * which kind's ResourceLookup message the text contains. Next, Previous and Parent then write
 * values through GetResultBuilder().eiqr: kind-specific ones when a kind was found, otherwise
 * Flag2.Inherit or the base class's font name and style.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class LookupStateNode : FontRunBuilder
{
    /// <summary>
    /// Built once and shared by all instances; maps each kind's message to that kind.
    /// </summary>
    private static readonly Lazy<IReadOnlyDictionary<string, AlignmentKind>> NumberTypes =
        new Lazy<IReadOnlyDictionary<string, AlignmentKind>>(GetNumberingTypesLookup);

    private readonly Lazy<AlignmentKind> _alignmentKind;

    public LookupStateNode(OptionsSource options, IDocumentOpener opener, CacheBase cache, ImageContext imageContext, AssetSource assets) :
        base(options, opener, cache, imageContext, assets)
    {
        _alignmentKind = new Lazy<AlignmentKind>(GetAlignmentKind);
    }

    public override ITreeNode Next()
    {
        GetResultBuilder().eiqr(_alignmentKind.Value != AlignmentKind.None ? Flag2.None : Flag2.Inherit);
        return this;
    }

    public override ITreeNode Previous()
    {
        if (_alignmentKind.Value != AlignmentKind.None)
        {
            GetResultBuilder().eiqr(ResourceLookup.GetFallbackMessage(_alignmentKind.Value));
            UpdateNumbering();
        }
        else
        {
            GetResultBuilder().eiqr(GetFontName());
        }
        return this;
    }

    public override ITreeNode Parent()
    {
        GetResultBuilder().eiqr(_alignmentKind.Value != AlignmentKind.None ? ResourceLookup.GetFontStyle(_alignmentKind.Value) : GetFontStyle());
        return this;
    }

    private static IReadOnlyDictionary<string, AlignmentKind> GetNumberingTypesLookup()
    {
        var types = (AlignmentKind[])Enum.GetValues(typeof(AlignmentKind));
        var lookup = new Dictionary<string, AlignmentKind>(types.Length);
        // Starting at 1 skips the first enum value in underlying-value order; two kinds with the
        // same message would make Add throw.
        for (int i = 1; i < types.Length; i++)
        {
            lookup.Add(ResourceLookup.GetMessage(types[i]), types[i]);
        }
        return lookup;
    }

    private void UpdateNumbering()
    {
        // Reads back the message Previous just wrote; only the Start and End messages also set a
        // matching flag.
        if (GetResultBuilder().eiqr() == ResourceLookup.GetFallbackMessage(AlignmentKind.Start))
        {
            GetResultBuilder().eiqr(Flag2.Start);
        }
        else if (GetResultBuilder().eiqr() == ResourceLookup.GetFallbackMessage(AlignmentKind.End))
        {
            GetResultBuilder().eiqr(Flag2.End);
        }
    }

    private AlignmentKind GetAlignmentKind()
    {
        // Without document text there is nothing to match, so the kind is None.
        if (GetDocument().bbhw() == null)
            return AlignmentKind.None;

        // Takes the first key found in the text, in dictionary order; if none matches,
        // FirstOrDefault gives the enum's zero value.
        return NumberTypes.Value.Keys
            .Where(ContainsGuid)
            .Select(i => NumberTypes.Value[i])
            .FirstOrDefault();
    }

    private bool ContainsGuid(string i)
    {
        return GetDocument().bbhw().Contains(i);
    }
}
