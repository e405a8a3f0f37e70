/*
 * Converts EmptyCells values to and from the keyword strings in the string table, handling only
 * Show and Hide.
 */
using EmptyCells = Aspose.Css.Model.Type.EmptyCells;

internal sealed class EmptyCellsConverter : EnumConverterBase<EmptyCells> {
    public EmptyCellsConverter() {
    }
    public override string ToString(EmptyCells value) {
        // Any value other than Show or Hide falls through to the ArgumentException below.
        if (value != EmptyCells.Show) {
            if (value == EmptyCells.Hide) {
                return StringTable.GetString(1522926314);
            }
        } else {
            return StringTable.GetString(1522926303);
        }
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
    public override bool TryParse(string val, out EmptyCells result) {
        // Input is lowercased with the current culture before it is compared with the stored
        // keywords; a null val throws NullReferenceException here.
        string i = val.ToLower();
        if (i == StringTable.GetString(1522926314)) {
            result = EmptyCells.Hide;
            return true;
        }
        if (i == StringTable.GetString(1522926303)) {
            result = EmptyCells.Show;
            return true;
        }
        // When neither keyword matches, ArgumentException is thrown and false is never returned.
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}
