/*
 * Describes a type through itself, its base, a default, a boxed form and nullability.
 */
using System;

internal interface ITypeInfo
{
    Type GetType();

    Type GetBaseType();

    object GetDefault();

    object GetBoxed();

    bool IsNullable();
}
