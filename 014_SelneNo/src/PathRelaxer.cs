/*
 * Lowers one distance-array entry to a packed candidate value when that candidate is smaller.
 */
using System;

internal static partial class PathRelaxer
{
    private static unsafe void Relax(PathRelaxer.Node cost, PathRelaxer.Node index, PathRelaxer.Node tag, uint* distances)
    {
        // Candidate is cost times 32 plus tag: cost 3 and tag 2 give 98.
        uint l = (uint)(((int)cost << 5) + (int)tag);
        *(int*)((nint)distances + (nint)((uint)index * 4ul)) = (int)Math.Min(*(uint*)((nint)distances + (nint)((uint)index * 4ul)), l);
    }
}
