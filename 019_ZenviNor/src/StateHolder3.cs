/// <summary>
/// Holds one NamedValueEntry; the private object-typed accessors go through the typed ones, and
/// setting any value that is not a NamedValueEntry throws InvalidCastException.
/// </summary>
internal sealed class StateHolder3 : ComponentBase2 {
    private NamedValueEntry state;

    public NamedValueEntry GetState() {
        return state;
    }

    public void SetState(NamedValueEntry value) {
        state = value;
    }

    private object GetStateObject() {
        return GetState();
    }

    private void SetStateObject(object value) {
        SetState((NamedValueEntry)value);
    }
}
