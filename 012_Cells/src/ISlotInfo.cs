/// <summary>
/// Contract that returns slot ints, an IResettable owner, an index array and a filled flag.
/// </summary>
internal interface ISlotInfo
{
    int GetSlot();

    int GetSlot(int eDir);

    IResettable GetOwner();

    int[] GetIndices();

    bool IsFilled();
}
