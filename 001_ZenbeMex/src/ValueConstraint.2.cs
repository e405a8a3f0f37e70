/// <summary>
/// Access rule tied to one integer: an item passes when cfii() is false or cfih() equals the value.
/// Grant calls cfhz(value) only on items whose cfii() is false.
/// </summary>
internal sealed class ValueConstraint : IAccessController
{
    private readonly int value;

    internal ValueConstraint(int value)
    {
        this.value = value;
    }

    bool IAccessController.CanAccess(FilterItem2 item)
    {
        return !item.cfii() || value == item.cfih();
    }

    void IAccessController.Grant(FilterItem2 item)
    {
        if (!item.cfii())
        {
            item.cfhz(value);
        }
    }
}
