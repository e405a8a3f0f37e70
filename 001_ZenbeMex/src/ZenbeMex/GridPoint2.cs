/*
 * Mutable pair of integer fields with a copy constructor; ToString labels X as PowerOfTwo and Y as
 * Shift.
 */
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class GridPoint2
    {
        public int X;

        public int Y;

        public GridPoint2()
        {
        }

        public GridPoint2(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Copies both values, so later changes to other do not affect this instance.
        /// </summary>
        public GridPoint2(GridPoint2 other)
        {
            X = other.X;
            Y = other.Y;
        }

        public override string ToString()
        {
            return "(PowerOfTwo: " + X + ", Shift: " + Y + ")";
        }
    }
}
