/*
 * Parse settings whose flags default to false, whose strings default to empty and whose entry list
 * starts empty, so none of them begin as null.
 */
using System.Collections.Generic;

namespace ZenviNor
{
    internal class ParseOptions
    {
        internal bool Verbose;
        internal bool Recursive;
        internal bool Strict;
        internal string Name = string.Empty;
        internal string Path = string.Empty;
        internal string Title = string.Empty;
        internal List<string> Entries = new List<string>();
    }
}
