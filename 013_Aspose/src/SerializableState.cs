/*
 * Marks a WeightedValue subtype as serializable, adding no members.
 */
using System;

[Serializable]
internal sealed class SerializableState : WeightedValue
{
    public SerializableState()
    {
    }
}
