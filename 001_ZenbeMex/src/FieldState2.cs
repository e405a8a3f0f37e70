/// <summary>
/// Immutable record pairing a field with its formatter, a locked flag and options, fixed at
/// construction and exposed through getters.
/// </summary>
internal sealed class FieldState2 {
    private readonly ZenbeMex.Fields.Field field;
    private readonly FieldFormatter formatter;
    private readonly bool isLocked;
    private readonly FieldOptions2 options;

    internal FieldState2(ZenbeMex.Fields.Field fieldValue, FieldFormatter formatterValue, bool locked, FieldOptions2 optionsValue) {
        field = fieldValue;
        formatter = formatterValue;
        isLocked = locked;
        options = optionsValue;
    }

    /// <summary>
    /// Shared placeholder with no field, zero formatter and options, and unlocked; callers get this
    /// one instance rather than a new one each time.
    /// </summary>
    internal static readonly FieldState2 Empty = new FieldState2(null, 0, false, 0);

    internal ZenbeMex.Fields.Field GetField() {
        return field;
    }

    internal FieldFormatter GetFormatter() {
        return formatter;
    }

    internal bool GetIsLocked() {
        return isLocked;
    }

    internal FieldOptions2 GetOptions() {
        return options;
    }
}
