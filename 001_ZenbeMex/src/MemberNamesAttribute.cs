/*
 * An attribute for classes, structs, members, parameters and return values that carries a name
 * array. The constructor rejects a null array and GetNames returns the stored array.
 */
using System;
using System.Collections.Generic;

[System.CLSCompliant(false)]
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct
    | AttributeTargets.Property | AttributeTargets.Field
    | AttributeTargets.Event | AttributeTargets.Parameter
    | AttributeTargets.ReturnValue)]
internal sealed class MemberNamesAttribute : Attribute {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string[] mNames;

    public MemberNamesAttribute(string[] values) {
        if (values == null)
            throw new ArgumentNullException("values");

        mNames = values;
    }

    public System.Collections.Generic.IList<string> GetNames() {
        // The stored array itself is returned, so assigning an element changes the attribute's
        // data, while Add or Remove on this fixed-size list throws.
        return mNames;
    }
}
