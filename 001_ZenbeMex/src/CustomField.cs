/// <summary>
/// A sealed Field subtype that adds only a public parameterless constructor.
/// </summary>
internal sealed class CustomField : ZenbeMex.Fields.Field {
    public CustomField() {
    }
}
