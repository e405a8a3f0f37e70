/*
 * Declares a bool test of whether a given System.Type is supported.
 */
using System;

internal interface ITypeChecker
{
    bool IsSupported(Type type);
}
