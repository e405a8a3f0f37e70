/*
 * Field-only record that pairs a gzi owner with an int index.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Resources;

internal sealed class Slot
{
    internal gzi Owner;

    internal int Index;
}
