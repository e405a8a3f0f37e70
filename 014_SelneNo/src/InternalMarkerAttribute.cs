    /*
     * Declares an attribute class with no members of its own.
     */
    using System;

internal sealed class InternalMarkerAttribute : Attribute
    {
    }
