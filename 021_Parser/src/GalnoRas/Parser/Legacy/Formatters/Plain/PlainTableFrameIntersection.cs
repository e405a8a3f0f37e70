/*
 * Chooses the frame character drawn where table border lines meet, based on which of the four
 * directions (left, top, right, bottom) a line leaves the junction. Each instance holds five
 * glyphs. CheckIntersection tries the four-way cross and then each three-way tee, through helpers
 * that set an out character and report whether it matched. Junctions with fewer than three lines,
 * such as corners and straight runs, get '\0', so callers must draw those themselves.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
	#pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainTableFrameIntersection
    {
		/// <summary>
		/// Uses '+' for every kind of junction.
		/// </summary>
		public static readonly PlainTableFrameIntersection Simple = new PlainTableFrameIntersection('+', '+', '+', '+', '+');

		/// <summary>
		/// Box-drawing tees and a cross, given in constructor order: left, top, right, bottom,
		/// cross.
		/// </summary>
		public static readonly PlainTableFrameIntersection ASCII = new PlainTableFrameIntersection('├', '┬', '┤', '┴', '┼');
		

		public char Left { get; }

		public char Top { get; }

		public char Right { get; }

		public char Bottom { get; }

		public char Cross { get; }

		public PlainTableFrameIntersection(char left, char top, char right, char bottom, char cross)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
            this.Cross = cross;
        }

		/// <summary>
		/// Example: left false with top, right and bottom true fails the cross test and matches
		/// ShowLeft, returning Left ('├' in ASCII). The five conditions exclude each other, so the
		/// order of the tests does not change the result.
		/// </summary>
		public char CheckIntersection(bool left, bool top, bool right, bool bottom)
        {
            char result;
            if (ShowCross(left, top, right, bottom, out result) || ShowLeft(left, top, right, bottom, out result)
                || ShowTop(left, top, right, bottom, out result) || ShowRight(left, top, right, bottom, out result)
                || ShowBottom(left, top, right, bottom, out result))
            {
                return result;
            }

            return '\0';
        }

		private bool ShowCross(bool left, bool top, bool right, bool bottom, out char result)
        {
            // Each helper returns its glyph or '\0' and reports success by comparing the result
            // with '\0', so a glyph set to '\0' counts as no match.
            result = (left && right && top && bottom) ? this.Cross : '\0';
            return result != '\0';
        }

		private bool ShowLeft(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = (top && right && bottom && !left) ? this.Left : '\0';
            return result != '\0';
        }

		private bool ShowTop(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = (left && right && bottom && !top) ? this.Top : '\0';
            return result != '\0';
        }

		private bool ShowRight(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = (left && top && bottom && !right) ? this.Right : '\0';
            return result != '\0';
        }

		private bool ShowBottom(bool left, bool top, bool right, bool bottom, out char result)
        {
            result = (left && top && right && !bottom) ? this.Bottom : '\0';
            return result != '\0';
        }
    }
    #pragma warning restore 1591
}
