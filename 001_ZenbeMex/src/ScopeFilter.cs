/// <summary>
/// Admits items that have no command type or whose type equals the one given at construction.
/// Granting stamps that type onto untyped items and leaves already-typed items unchanged.
/// </summary>
internal sealed class ScopeFilter : IAccessController
{
    private readonly CommandType mCommandType;

    internal ScopeFilter(CommandType commandType)
    {
        mCommandType = commandType;
    }

    bool IAccessController.CanAccess(FilterItem2 item)
    {
        return !item.HasCommandType() || this.mCommandType == item.GetCommandType();
    }

    void IAccessController.Grant(FilterItem2 item)
    {
        if (!item.HasCommandType())
        {
            item.SetCommandType(this.mCommandType);
        }
    }
}
