/// <summary>
/// Evaluates a field to a FieldValueBase, or fetches its value as an object.
/// </summary>
internal interface IFieldValueSource
{
    FieldValueBase Evaluate(ZenbeMex.Fields.Field field);

    object GetValue(ZenbeMex.Fields.Field field);
}
