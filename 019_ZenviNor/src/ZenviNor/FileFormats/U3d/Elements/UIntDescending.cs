/*
 * Comparer that orders uint values from largest to smallest.
 */
using System.Collections.Generic;

namespace ZenviNor.FileFormats.U3d.Elements
{
    public class UIntDescending : IComparer<uint>
    {
        public int Compare(uint x, uint y)
        {
            return (int)y - (int)x;
        }
    }
}
