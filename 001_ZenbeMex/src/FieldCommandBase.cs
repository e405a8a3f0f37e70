/// <summary>
/// Serves as the base for commands bound to one field. Subclasses implement Execute and reach the
/// owning document through that field, which is fetched again on every GetDocument call.
/// </summary>
internal abstract class FieldCommandBase {
    private readonly ZenbeMex.Fields.Field field;
    internal abstract void Execute();
    protected FieldCommandBase(ZenbeMex.Fields.Field field) {
        this.field = field;
    }
    protected ZenbeMex.Document GetDocument() {
        return this.GetField().FetchDocument();
    }
    protected ZenbeMex.Fields.Field GetField() {
        return field;
    }
}
