/// <summary>
/// Holds a list of DataBlock7 items that is never replaced but whose contents can change.
/// </summary>
internal sealed class ObjectReactorList
{
    internal readonly System.Collections.Generic.List<DataBlock7> Items =
        new System.Collections.Generic.List<DataBlock7>();
}
