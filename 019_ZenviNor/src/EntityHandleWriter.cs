/*
 * When reading the tail, writes the handle count only if the insert object's flags equal 1. It can
 * also build a code-3 handle entry from an entity-handle pair.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class EntityHandleWriter : ScaleWriter2
{
    private int handleCount;

    protected override void OnReadTail()
    {
        if (insertObject.Flags == 1)
        {
            WriteInteger(handleCount);
        }
    }

    private HandleEntry CreateHandleEntry(Pair3<CadEntityBase, long> pair)
    {
        HandleEntry entry = new HandleEntry();
        entry.SetCode(3);
        entry.SetIndex(CountSignificantBytes(pair.GetSecond()));
        entry.SetHandle(pair.GetSecond());
        return entry;
    }
}
