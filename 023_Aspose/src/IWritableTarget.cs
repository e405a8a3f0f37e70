/// <summary>
/// Extends IHeaderHolder with a getter and setter for an EntryGroups value.
/// </summary>
internal interface IWritableTarget : IHeaderHolder
{
    EntryGroups GetTarget();
    void SetTarget(EntryGroups groups);
}
