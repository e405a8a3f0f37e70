/// <summary>
/// Reports a value-kind byte and a CellFlags value type.
/// </summary>
internal interface IEvaluable
{
    byte ValueKind();
    CellFlags ValueType();
}
