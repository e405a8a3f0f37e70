using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents an object with width and height.
	/// </summary>
	[ComVisible(false)]
	public sealed class Size
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Size"/> class.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <paramref name="width"/> is negative.
		/// or
		/// <paramref name="height"/> is negative.
		/// </exception>
		public Size(double width, double height)
		{
			// Zero is allowed on either axis; only negative values are rejected.
			if (width < 0)
				throw new ArgumentOutOfRangeException("width");
			if (height < 0)
				throw new ArgumentOutOfRangeException("height");
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		public bool IsEmpty
		{
			// Both sides must be zero, so a 0 x 5 size is not empty.
			get { return Width == 0 && Height == 0; }
		}

		/// <summary>
		/// Gets the width.
		/// </summary>
		public double Width { get; private set; }

		/// <summary>
		/// Gets the height.
		/// </summary>
		public double Height { get; private set; }

		/// <summary>
		/// Parses the size from string.
		/// </summary>
		/// <param name="s">The string to parse.</param>
		/// <returns>Parsed size.</returns>
		/// <exception cref="ArgumentException">Thrown when failed to parse.</exception>
		public static Size Parse(string s)
		{
			Size size;
			if (!TryParse(s, out size))
				throw new ArgumentException("Invalid size format");
			return size;
		}

		/// <summary>
		/// Tries to parse a size from string.
		/// </summary>
		/// <param name="s">The string to parse.</param>
		/// <param name="size">Parsed size.</param>
		/// <returns><c>true"</c> when the value is parsed successfully;otherwise <c>false</c>.</returns>
		public static bool TryParse(string s, out Size size)
		{
			size = null;
			if (string.IsNullOrEmpty(s))
				return false;
			// The text format is the same as for Point: exactly one ';', invariant culture, and
			// spaces allowed around the numbers, e.g. "3.5; 2".
			var pair = s.Split(';');
			double width, height;
			if (pair.Length != 2 || !double.TryParse(
				pair[0], NumberStyles.Float, CultureInfo.InvariantCulture, out width) ||
				!double.TryParse(
				pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out height))
				return false;
			// Negative values are rejected here so that TryParse returns false for "-1;2" instead
			// of letting the constructor throw. Parse then reports them as a format error.
			if (width < 0 || height < 0)
				return false;
			size = new Size(width, height);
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
			return string.Format(CultureInfo.InvariantCulture, "{0}; {1}", Width, Height);
		}
	}
}
