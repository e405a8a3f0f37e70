using System;

using ZenbeMex;

/// <summary>
/// An array that you can search based on array values or based on address.
/// The address is used as the key for the array.
/// </summary>
internal sealed class PositionedNodeList : IndexedList<Node>
{
    /// <summary>
    /// Shifts the address of the element at the given address and of all elements after it.
    /// </summary>
    internal void ShiftFrom(int address, int delta)
    {
        // A missing address is a no-op; otherwise the matched element and all later ones move by
        // delta, and earlier keys stay.
        int index = GetIndexByKey(address);

        if (index != -1)
            for (int i = index; i < Count; i++)
                AddressesArray[i] += delta;
    }

    /// <summary>
    /// Replaces the value at the specified address with a new value.
    /// </summary>
    public void SetNodeAt(int address, int newKey, Node newValue)
    {
        int index = GetIndexByKey(address);
        if (index == -1)
            throw new ArgumentOutOfRangeException("Specific node is not found in array.");

        // The new key must lie strictly between its neighbours' keys to keep addresses sorted and
        // unique; e.g. neighbours 10 and 20 allow only 11 to 19.
        if ((index > 0) && (AddressesArray[index - 1] >= newKey))
            throw new ArgumentOutOfRangeException("Replaced node lies before previous node in array.");
        if ((index < Count - 1) && (AddressesArray[index + 1] <= newKey))
            throw new ArgumentOutOfRangeException("Replaced node lies after the next node in array.");

        AddressesArray[index] = newKey;
        ElementsArray[index] = newValue;
    }
}
