using System;

namespace GalnoRas.Viewer.Results
{
	/// <summary>
	/// Represent element of text, e.g. words, paragraph, line, etc.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TextElement<T>
	{
		T value;
		double x;
		double y;
		double width;
		double height;

		/// <summary>
		/// Initializes a new instance of <see cref="TextElement" /> class.
		/// </summary>
		/// <param name="value">The text value.</param>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		/// <param name="width">The width of the text element.</param>
		/// <param name="height">The height of the text element.</param>
		public TextElement(T value, double x, double y, double width, double height)
		{
			// For a value-type T this comparison is always false, so only a reference or nullable
			// T can fail here.
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			// Zero width or height is accepted, and X and Y may take any value, including
			// negatives. The property setters skip these checks.
			if (width < 0)
			{
				throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "width");
			}

			if (height < 0)
			{
				throw new ArgumentException(ErrorMessages.PositiveNumberExpected(), "height");
			}

			Value = value;
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Gets the text value.
		/// </summary>
		public T Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// Gets the X coordinate.
		/// </summary>
		public double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		/// <summary>
		/// Gets the Y coordinate.
		/// </summary>
		public double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		/// <summary>
		/// Gets the width of element.
		/// </summary>
		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		/// <summary>
		/// Gets the height of element.
		/// </summary>
		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The doubles are formatted with the current culture. With a dot decimal separator,
			// "ab" at 1.5, 2 sized 10 by 4 gives "'ab' X=1.5 Y=2 10x4px."
			return string.Format("'{0}' X={1} Y={2} {3}x{4}px.", Value, X, Y, Width, Height);
		}
	}
}
