/// <summary>
/// Holds one slot's state for building a message: slot index, ordinal, optional linked objects,
/// prefix, suffix and a RuleList of errors. Reset sets slot and ordinal to -1, nulls every
/// reference and empties the errors, so the object can be refilled and reused.
/// </summary>
internal sealed class ConstraintState
{
    internal int slotIndex;
    internal int ordinal;
    internal CellEditor schemaType;
    [Tracked]
    internal FacetEntry facet;
    [Tracked]
    internal CellLink typeDefinition;
    [Tracked]
    internal HeaderInfo2 memberInfo;
    [Tracked]
    internal LabelInfo2 valueProvider;
    internal string prefix;
    internal string suffix;
    internal RuleList errors;
    internal int position;

    internal ConstraintState(int slot)
    {
        slotIndex = slot;
        errors = new RuleList();
    }

    internal void Reset()
    {
        facet = null;
        slotIndex = -1;
        ordinal = -1;
        errors.Clear();
        typeDefinition = null;
        memberInfo = null;
        valueProvider = null;
        prefix = null;
        suffix = null;
        schemaType = null;
    }

    /// <summary>
    /// Picks a number in priority order. First a nonzero facet code. Else the schema type's stored
    /// format: below 1 it uses the row's last index, and 15 yields a separate pooled text only if
    /// the layer's code at this slot is set and differs. Else the row's last index. Else, when a
    /// suffix exists, the layer's code unless it is -1 or 15. The suffix goes last, so stored
    /// format 3 and suffix "b" give the prefix, "3", then "b".
    /// </summary>
    internal string BuildMessage(MatchContext context, Row row, LayerState layer)
    {
        string text = null;
        if (facet != null && facet.Code != 0)
        {
            text = StringPool.Lookup(-187954586) + facet.Code;
        }
        else if (schemaType != null)
        {
            int num = schemaType.GetStoredFormat();
            if (num < 1)
            {
                if (row != null && row.HasValue())
                {
                    num = row.GetLastIndex();
                    text = StringPool.Lookup(-187954586) + num;
                }
            }
            else if (num == 15)
            {
                int num2 = layer.GetCodeAt(slotIndex);
                if (num2 > -1 && num != num2)
                {
                    text = StringPool.Lookup(-187953452);
                }
            }
            else
            {
                text = StringPool.Lookup(-187954586) + num;
            }
        }
        else if (row != null && row.HasValue())
        {
            int num3 = row.GetLastIndex();
            text = StringPool.Lookup(-187954586) + num3;
        }
        else if (!string.IsNullOrEmpty(suffix))
        {
            int num4 = layer.GetCodeAt(slotIndex);
            if (num4 > -1 && num4 != 15)
            {
                text = StringPool.Lookup(-187954586) + num4;
            }
        }

        if (string.IsNullOrEmpty(suffix))
        {
            return text;
        }

        if (text == null)
        {
            return StringPool.Lookup(-187954586) + suffix;
        }

        return text + suffix;
    }

    /// <summary>
    /// True only when a facet is set and its owner or slot index differs from the given owner or
    /// this slot; with no facet there is no mismatch.
    /// </summary>
    internal bool HasMismatch(int owner)
    {
        if (facet != null)
        {
            if (facet.OwnerIndex != owner || facet.SlotIndex != slotIndex)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    internal bool HasNoErrors()
    {
        return errors.Count == 0;
    }
}
