/*
 * INamed with read-only and hidden flags; it relists IEquatable<INamed>, which INamed already
 * inherits.
 */
using System;

internal interface INamedEquatable : INamed, System.IEquatable<INamed>
{
    bool IsReadOnly();

    bool IsHidden();
}
