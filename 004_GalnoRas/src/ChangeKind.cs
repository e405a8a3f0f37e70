/// <summary>
/// Kind of change recorded, with Unknown as the zero default value.
/// </summary>
internal enum ChangeKind
{
    Unknown,
    Update,
    Delete
}
