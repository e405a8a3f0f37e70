/// <summary>
/// Whether a resource's code is a primary one, an alternate one or another; Undefined (the field's starting value) until resolved.
/// </summary>
internal enum Specificity
{
    Undefined,
    Primary,
    Alternate,
    Other
}
