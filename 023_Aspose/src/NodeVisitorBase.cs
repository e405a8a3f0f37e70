/*
 * Matches items of an OffsetModifiers filter against a lazily built array of child matchers.
 * TryMatchRange and TryMatchAll walk the filter by index, leaving the index wherever a successful
 * TryMatchAt put it and stepping one position on a miss; both report whether any item matched.
 * TryMatchAt first rejects flagged items and items whose key the context header excludes, then
 * asks each child in turn.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Compression;


internal abstract class NodeVisitorBase : Matcher, Item5 {
    protected StreamRecord context;
    protected ItemContext source;
    protected Item5[] children;
    /// <summary>
    /// Runs on the first TryMatchRange or TryMatchAll call; TryMatchAt does not call it itself.
    /// </summary>
    protected abstract void InitializeChildren();

    internal NodeVisitorBase(StreamRecord context, ItemContext source)
        : base() {
        this.context = context;
        this.source = source;
    }

    public virtual bool TryMatchRange(OffsetModifiers filter, ref int index, int limit) {
        if (children == null) {
            InitializeChildren();
        }

        bool isValid = false;
        // The limit is clamped to the filter's count so the loop never indexes past its end.
        if (limit > filter.Count()) {
            limit = filter.Count();
        }

        while (index < limit) {
            if (TryMatchAt(filter, ref index)) {
                isValid = true;
            } else {
                index = index + 1;
            }
        }

        return isValid;
    }

    public virtual bool TryMatchAll(OffsetModifiers filter) {
        if (children == null) {
            InitializeChildren();
        }

        int i = 0;
        bool isValid = false;
        while (i < filter.Count()) {
            if (TryMatchAt(filter, ref i)) {
                isValid = true;
            } else {
                i++;
            }
        }

        return isValid;
    }

    public virtual bool TryMatchAt(OffsetModifiers filter, ref int index) {
        if (filter.GetOwner() != null && ((EntryBase) filter.GetOwner()).Name().Equals(ResourceStrings.GetString(-1405647955))) {
            // For an owner with that name, items with the 4 bit set are rejected: flags 6 give ~6
            // & 4 = 0 and return false, while flags 3 give 4 and continue.
            if ((~filter.GetItem(index).GetFlags() & 4ul) == 0ul) {
                return false;
            }
        }

        if (IsExcluded(filter.GetItem(index).GetKey(), filter)) {
            return false;
        }

        // The context's item count bounds the loop over children, and the first child that matches
        // ends the search.
        for (int i = 0; i < context.GetItems().Count; i++) {
            if (children[i].TryMatchAt(filter, ref index)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Maps the key's weight to a mode: primary and secondary keys are excluded when the header
    /// excludes that mode, conditional keys defer to BitCodec.EvaluateCondition, and any other mode
    /// is never excluded.
    /// </summary>
    protected bool IsExcluded(AccessFlag key, OffsetModifiers filter) {
        switch (SectionRecord.ToWeightMode(filter.GetSource().GetTable().GetSection().GetPrimaryLink().GetWeight(key))) {
            case SectionRecord.WeightMode.Primary:
                if (context.GetHeader().ExcludesPrimary()) {
                    return true;
                }

                break;
            case SectionRecord.WeightMode.Secondary:
                if (context.GetHeader().ExcludesSecondary()) {
                    return true;
                }

                break;
            case SectionRecord.WeightMode.Conditional:
                return BitCodec.EvaluateCondition(key, filter.GetSource().GetTable().GetSection(), context, context.GetHeader());
            default:
                return false;
        }

        return false;
    }
}
