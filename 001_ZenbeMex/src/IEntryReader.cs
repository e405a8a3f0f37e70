/// <summary>
/// Exposes one entry as an untyped key and value plus a MergeMode.
/// </summary>
internal interface IEntryReader
{
    object GetKey();

    object GetValue();

    MergeMode GetMetadata();
}
