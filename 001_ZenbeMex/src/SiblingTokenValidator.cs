/*
 * Decides whether a node with a NumberFormatRule continues a numbering run through a neighbouring
 * item in either direction. From the node's position, items are scanned outward; only those
 * anchored at Content are searched. The first equivalent rule found settles the answer: its start
 * value must differ from this rule's by exactly one step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class SiblingTokenValidator : ValidatorBase2
{
    public SiblingTokenValidator(IRelationResolver resolver) : base(resolver)
    {
    }

    protected override bool IsPairedAt(ExpressionNode3 node, int position)
    {
        NumberFormatRule rule = node.GetRule() as NumberFormatRule;
        return rule != null && (ContinuesNeighbor(rule, position, true) || ContinuesNeighbor(rule, position, false));
    }

    /// <summary>
    /// Example: a rule starting at 3 at position 5, scanning forward. Item 6 yields no equivalent
    /// rule and is skipped; item 7 has an equivalent rule starting at 4, so the result is true. Had
    /// that rule started at 5, the result would be false with no further search.
    /// </summary>
    private bool ContinuesNeighbor(NumberFormatRule rule, int position, bool forward)
    {
        int step = forward ? 1 : -1;
        int i = position + step;
        int expectedStart = rule.GetStartValue() + step;
        while (i > -1 && i < GetItems().Count)
        {
            NumberFormatRule result = FindLinkedRule(rule, GetItems()[i], forward);
            if (result != null) return expectedStart == result.GetStartValue();
            i += step;
        }
        return false;
    }

    /// <summary>
    /// Visible items are searched from the end nearest the origin: first to last going forward,
    /// last to first going backward.
    /// </summary>
    private NumberFormatRule FindLinkedRule(NumberFormatRule rule, TrackedItemCollection items, bool forward)
    {
        if (items.GetAnchor() != InternalStep.Content) return null;
        List<FrameSet> list = items.GetVisibleItems().ToList();
        int i = forward ? 0 : list.Count - 1;
        int step = forward ? 1 : -1;
        while (i > -1 && i < list.Count)
        {
            NumberFormatRule current = list[i].GetNode().GetRule() as NumberFormatRule;
            if (current != null && CertificatePathComparer.AreEquivalent(current, rule)) return current;
            i += step;
        }
        return null;
    }
}
