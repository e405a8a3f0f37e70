/*
 * Describes a reference whose ToString text depends on whether a reference is set and whether the
 * kind is non-zero; the constructor starts the kind at 1.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenbeMex.Internal;

internal sealed class RangeDescriptor : ReferenceDescriptor
{
    public RangeDescriptor() => this.SetKind(1);

    [SpecialName]
    public override string GetName() => StringTable2.Lookup(-2077842136);

    public override string ToString()
    {
        if (string.IsNullOrEmpty(this.GetReference()))
            return string.Format(StringTable2.Lookup(-2077842870), (object) this.GetName());
        // A non-zero kind adds its integer value to the text. Both forms pass Environment.NewLine
        // as format arguments to separate the lines, and both print the limit as an integer.
        return this.GetKind() != 0 ? string.Format(StringTable2.Lookup(-2077842522), (object) this.GetName(), (object) this.GetReference(), (object) Environment.NewLine, (object) System.Convert.ToInt32(this.GetKind()), (object) Environment.NewLine, (object) System.Convert.ToInt32(this.GetLimit())) : string.Format(StringTable2.Lookup(-2077842686), (object) this.GetName(), (object) this.GetReference(), (object) Environment.NewLine, (object) System.Convert.ToInt32(this.GetLimit()));
    }
}
