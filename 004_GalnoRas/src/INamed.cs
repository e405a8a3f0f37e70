/*
 * Equatable name with full and short forms.
 */
using System;

internal interface INamed : System.IEquatable<INamed>
{
    string FullName();

    string ShortName();
}
