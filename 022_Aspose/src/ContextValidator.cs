/// <summary>
/// Wraps a NamedChildren set, and the constructor requires it to contain one fixed name, throwing
/// AiParseException when that name is absent.
/// </summary>
internal sealed class ContextValidator {
    private NamedChildren context;
    public ContextValidator(NamedChildren children) {
        SetContext(children);
        Validate();
    }
    public NamedChildren Context() {
        return context;
    }
    private void SetContext(NamedChildren value) {
        context = value;
    }
    private void Validate() {
        if (!Context().ContainsName(StringTable.DecodeString(2109502314))) {
            throw new AiParseException(StringTable.DecodeString(2109502767));
        }
    }
}
