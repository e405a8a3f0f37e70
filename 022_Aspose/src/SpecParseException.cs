/*
 * Declares a sealed exception type with no members beyond those of Exception.
 */
using System;

internal sealed class SpecParseException : Exception
{
}
