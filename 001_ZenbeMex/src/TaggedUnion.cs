/*
 * Holds either a FlagBits value or a ModifierFlags value, and kind records which constructor was
 * used. Each getter reads its nullable field's Value, so calling the getter for the other kind, or
 * on a default instance, throws InvalidOperationException.
 */
using System.Diagnostics;

internal struct TaggedUnion
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ValueKind5 kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private FlagBits? flagsValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ModifierFlags? modifierValue;

    public TaggedUnion(FlagBits value)
    {
        // Resetting to default clears both fields before the kind and the one value are set.
        this = default(TaggedUnion);
        SetKind(ValueKind5.Flags);
        flagsValue = value;
    }


    public TaggedUnion(ModifierFlags value)
    {
        this = default(TaggedUnion);
        SetKind(ValueKind5.Modifiers);
        modifierValue = value;
    }


    public ValueKind5 GetKind() => kind;
    private void SetKind(ValueKind5 value) => kind = value;

    public ModifierFlags GetDhwValue() => modifierValue.Value;

    public FlagBits GetGttValue() => flagsValue.Value;
}
