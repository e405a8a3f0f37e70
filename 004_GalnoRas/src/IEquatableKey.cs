/*
 * IEquatableText that is also IEquatable<IEquatableText>, adding KeyEquals, a redeclared ToString
 * and a bool HashKey marked SpecialName.
 */
using System;

internal interface IEquatableKey : IEquatableText, System.IEquatable<IEquatableText>
{
    bool KeyEquals(IEquatableKey p0);

    string ToString();

    [System.Runtime.CompilerServices.SpecialName]
    bool HashKey();
}
