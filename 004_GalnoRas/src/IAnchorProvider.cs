/// <summary>
/// Supplies an anchor as a ValidationResult through its single method.
/// </summary>
internal interface IAnchorProvider
{
    ValidationResult GetAnchor();
}
