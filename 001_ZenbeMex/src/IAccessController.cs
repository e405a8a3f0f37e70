/// <summary>
/// Checks whether a FilterItem2 may be accessed and grants access to one.
/// </summary>
internal interface IAccessController
{
    bool CanAccess(FilterItem2 item);

    void Grant(FilterItem2 item);
}
