/*
 * Builds the registry's entry lookup once, at type initialization.
 */
using System;
using System.Collections.Generic;

internal static partial class CaptureRegistry
{
    private static readonly Dictionary<String, CaptureRegistry.RegistryEntry> entries = CreateEntries();
}
