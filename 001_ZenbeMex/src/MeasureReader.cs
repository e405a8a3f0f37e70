/// <summary>
/// Reads a double stored under property key 66 in the store given to the base class.
/// </summary>
internal sealed class MeasureReader : SettingsAccessorBase {
    public MeasureReader(PropertyStore2 store) : base(store) {
    }
    internal double ReadMeasure() {
        return (double)GetValue((PropertyKey2)66);
    }
}
