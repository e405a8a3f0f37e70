/*
 * Chooses a color name for a column by testing its mode bytes, form type, color code and kind in a
 * fixed order, and returns null when no rule applies. Render runs these checks and passes the last
 * three cases to static lookup helpers.
 */
using System.Collections.Generic;
/// <summary>
/// Replaces the properties of the control.
/// </summary>
internal sealed class ColumnTypeValidator : ITemplateRenderer
{
    public ColumnTypeValidator() : base()
    {
    }

    /// <inheritdoc/>
    public string Render(ColumnInfo2 column,
        System.Collections.Generic.IEnumerable<TextRunStyle> styles)
    {
        // This check must come first: a first mode byte other than 0 or 1 returns null, so CONTROL
        // below is reached only when the first byte is 0 or 1 and some byte is nonzero, for
        // example bytes {1, 0} give CONTROL while {2, 0} give null.
        if (IsCompatibilityMode(column.GetMode())) {
            // Skip compatibility mode.
            return null;
        }

        if (!IsEmpty(column.GetMode()))
        {
            return "CONTROL";
        }

        if (column.GetFormType() == 2) {
            // Form.
            return GetFormColor(column);
        }

        if (column.GetColor().GetCode() == 0x80000000u) {
            // Unknown color code, replacing with black.
            return "BLACK";
        }

        if (column.GetColor().GetCode() == 1u) {
            // Color value.
            return GetColorValue(column);
        }

        // System color.
        return GetSystemColor(column);
    }

    /// <summary>
    /// Checks the points to compatibility mode.
    /// </summary>
    private static bool IsCompatibilityMode(ByteValue value)
    {
        // Reading index 0 throws IndexOutOfRangeException when the byte array is empty.
        return (value.GetBytes()[0] != 0) && !(value.GetBytes()[0] == 1);
    }

    /// <summary>
    /// Checks that the value is empty.
    /// </summary>
    private static bool IsEmpty(ByteValue value) 
    {
        // An empty array also counts as empty, since the loop finds no nonzero byte.
        foreach (var item in value.GetBytes())
        {
            if (item != 0) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Gets the system color.
    /// </summary>
    private static string GetSystemColor(ColumnInfo2 column)
    {
        switch (column.GetKind())
        {
            case ColumnKind.Window:
            case ColumnKind.WindowFrame:
                // A non-default flag swaps the result: window kinds give BUTTONTEXT and button
                // kinds give WINDOW.
                if (column.GetFlag() != ColumnFlag.Default) {
                    return "BUTTONTEXT";
                }

                return "WINDOW";
            case ColumnKind.ButtonFace:
            case ColumnKind.ButtonBackground:
                if (column.GetFlag() != ColumnFlag.Default) {
                    return "WINDOW";
                }

                return "BUTTONFACE";
            case ColumnKind.WindowText:
                return "WINDOWTEXT";
            case ColumnKind.ButtonText:
                return "BUTTONTEXT";
        }

        // Kinds not listed above yield null.
        return null;
    }

    /// <summary>
    /// Gets the color value.
    /// </summary>
    private static string GetColorValue(ColumnInfo2 column)
    {
        switch (column.GetKind())
        {
            case ColumnKind.Window:
            case ColumnKind.ButtonFace:
            case ColumnKind.ButtonText:
            case ColumnKind.WindowText:
                return "WINDOW";
            case ColumnKind.WindowFrame:
                return "BUTTONTEXT";
            case ColumnKind.ButtonBackground:
                return "CONTROL";
        }

        return null;
    }

    /// <summary>
    /// Gets the formfield color.
    /// </summary>
    private static string GetFormColor(ColumnInfo2 column)
    {
        // Only WindowFrame gives BLACK; every other kind gives BUTTONTEXT.
        if (column.GetKind() != ColumnKind.WindowFrame) {
            return "BUTTONTEXT";
        }

        return "BLACK";
    }
}
