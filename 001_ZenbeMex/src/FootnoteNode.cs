/*
 * Lays out a footnote for a path builder in a fixed order: it writes its prefix text, splits a
 * trailing part off one child run, visits its children, and then ends the builder. The split looks
 * for a matching part inside the ContainerNode2 children and cuts the prefix's length from that
 * part's text. It then inserts a new trailing part after it, whose spacing comes from the
 * footnote's font.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenbeMex;
using ZenbeMex.Notes;


internal sealed partial class FootnoteNode : LayoutElement3 {
    private readonly string prefix;
    public FootnoteNode(string text, PropertyBag4 properties) : base(properties) {
        this.prefix = text;
    }
    public override void Accept(IPathBuilder builder) {
        builder.AddText(this.prefix);
        // This has to run before the children are visited so that the inserted trailing part is
        // also passed to the builder.
        this.SplitTrailingText(builder);
        foreach (LayoutElement3 child in this.bige())
            child.Accept(builder);
        builder.End();
    }
    public override void Accept(NodeVisitor3 visitor) {
        visitor.ehtk(this);
        foreach (LayoutElement3 child in this.bige())
            child.Accept(visitor);
    }
    private static float GetSpacing(LayoutPart2 namePart, LayoutPart2 sizePart, Footnote footnote) {
        // Writes the size and name onto the font before reading Spacing, so the footnote's font
        // keeps these values. Single throws unless there is exactly one paragraph that holds
        // exactly one special character.
        Font font = footnote.Cast<Paragraph>().Single<Paragraph>().Cast<SpecialChar>().Single<SpecialChar>().Font;
        font.Size = (float)sizePart.bigg()[PropertyKey.FontSize];
        font.Name = (string)namePart.bigg()[PropertyKey.FontName];
        return (float)font.Spacing;
    }
    private void SplitTrailingText(IPathBuilder builder) {
        FootnoteNode.SplitState state = new FootnoteNode.SplitState();
        state.owner = this;
        List<LayoutPart2> parts = this.bige().OfType<ContainerNode2>().SelectMany<ContainerNode2, LayoutPart2>(FootnoteNode.DelegateCache.Instance.czlf).ToList<LayoutPart2>();
        state.target = parts.FirstOrDefault<LayoutPart2>(state.czli);
        if (state.target == null)
            return;
        LayoutPart2 next = parts.SkipWhile<LayoutPart2>(state.czlj).Skip<LayoutPart2>(1).FirstOrDefault<LayoutPart2>(FootnoteNode.DelegateCache.Instance.czlf) ?? state.target;
        // Cuts the prefix's length from the front: with prefix "12", the text "12abc" gives "abc".
        // Text no longer than the prefix gives an empty string.
        string text = state.target.eqoh().Length <= this.prefix.Length ? string.Empty : state.target.eqoh().Substring(this.prefix.Length);
        Footnote footnote = (Footnote)builder.Target();
        float spacing = FootnoteNode.GetSpacing(state.target, next, footnote);
        LayoutPart2 trailing = new LayoutPart2(text, FootnoteStyle.Trailing, state.target.bigg(), 0.0f, spacing);
        ((ContainerNode2)state.target.bigf()).bige(state.target, trailing);
    }

    [Serializable]
    private sealed partial class DelegateCache {
        public static Func<ContainerNode2, IEnumerable<LayoutPart2>> selectRuns;
        public static Func<LayoutPart2, bool> matchFollowing;
        public static readonly DelegateCache Instance = new DelegateCache();

        public DelegateCache() {
        }
    }
    private sealed partial class SplitState {
        public FootnoteNode owner;
        public LayoutPart2 target;
        public SplitState() {
        }
    }
}
