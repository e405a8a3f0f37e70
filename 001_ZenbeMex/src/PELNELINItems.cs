/*
 * Holds two small types: a wrapper around an array of sequence items whose equality adds an
 * element-by-element comparison to the base check, and a length operation that writes a character
 * scale into the context's run format.
 */
using System;
using System.Linq;

internal sealed class ItemSequence2 : FontKeyBase, IEquatable<ItemSequence2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly SequenceItem[] mvItems;

    public ItemSequence2(SequenceItem[] items)
        : base(SequenceKind.ItemSequence, items != null ? items.Length : 1, items != null ? items.Length : 1)
    {
        // For a null array the base constructor has already run with length 1 before this throws.
        mvItems = items ?? throw new ArgumentNullException(StringTable.GetString(1246196001));
    }

    public SequenceItem[] GetItems()
    {
        return mvItems;
    }

    public override bool Equals(FontKeyBase span)
    {
        if (base.Equals(span))
        {
            ItemSequence2 other = span as ItemSequence2;

            if (other != null)
                return GetItems().SequenceEqual(other.GetItems());
        }

        return false;
    }

    public bool Equals(ItemSequence2 span)
    {
        return Equals((FontKeyBase)span);
    }
}

internal sealed class CharacterScaleOperation : LengthAdjustment
{
    public CharacterScaleOperation(OperationContext context)
        : base(LayoutType.CharacterScale, context)
    { }

    internal override void ApplyLength(float value)
    {
        // Divides by 100 and drops the sign: -150 and 150 both set 1.5.
        GetContext().GetRunFormat().SetCharacterScale(Math.Abs(value / 100f));
    }
}
