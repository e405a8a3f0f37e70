using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a point in 2-D space.
	/// </summary>
	[ComVisible(false)]
	public sealed class Point
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Point"/> class.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public Point(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Gets the x coordinate.
		/// </summary>
		public double X { get; private set; }

		/// <summary>
		/// Gets the y coordinate.
		/// </summary>
		public double Y { get; private set; }

		/// <summary>
		/// Parses the point from string.
		/// </summary>
		/// <param name="s">The string to parse.</param>
		/// <returns>Parsed point.</returns>
		/// <exception cref="ArgumentException">Thrown when failed to parse.</exception>
		public static Point Parse(string s)
		{
			Point point;
			if (!TryParse(s, out point))
				throw new ArgumentException("Invalid point format");
			return point;
		}

		/// <summary>
		/// Tries to parse a point from string.
		/// </summary>
		/// <param name="s">The string to parse.</param>
		/// <param name="point">Parsed point.</param>
		/// <returns><c>true</c> when the value is parsed successfully; otherwise <c>false</c>.</returns>
		public static bool TryParse(string s, out Point point)
		{
			// Cleared first so every false return leaves point null.
			point = null;
			if (string.IsNullOrEmpty(s))
				return false;
			// Exactly one ';' is required, so "1;2;3" or "1" fails. Spaces around the numbers are
			// accepted, so the "1.5; 2" written by ToString parses back.
			var pair = s.Split(';');
			double x, y;
			// Invariant culture makes '.' the only decimal separator whatever the thread culture.
			// Float allows a sign and an exponent, e.g. "-1e3;2".
			if (pair.Length != 2 || !double.TryParse(pair[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
				!double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return false;
			point = new Point(x, y);
			return true;
		}

		/// <summary>
		/// Returns a string that represents the current instance.
		/// </summary>
		/// <returns>
		/// A string that represents the current instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}; {1}", X, Y);
		}
	}
}
