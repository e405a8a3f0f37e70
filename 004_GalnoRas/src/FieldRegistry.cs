using System;
using System.Collections.Generic;
using ZenbeMex.Fields;

internal static class FieldRegistry
{
    /// <summary>
    /// A single static map shared by every caller in the process, keyed by Guid.
    /// </summary>
    private static readonly Dictionary<Guid, Field> fields = new Dictionary<Guid, Field>();

    internal enum ParagraphSplitKind
    {
        Single = 0,
        Splitted = 1,
        Mixed = 2,
        DifferentPara = 3,
        DifferentSections = 4
    }
}
