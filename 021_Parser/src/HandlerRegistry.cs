/*
 * Holds one static read-only dictionary keyed by strings, built by cez at type initialization.
 */
using GalnoRas.Parser.Data;
using System.Collections.Generic;


internal static partial class HandlerRegistry
{
    private static readonly Dictionary<string, ku> handlers = cez();
}
