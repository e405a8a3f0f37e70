using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a rectangle in 2-D space.
	/// </summary>
	[ComVisible(false)]
	public sealed class Rectangle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Rectangle"/> class.
		/// </summary>
		/// <param name="left">The X coordinate of the left edge.</param>
		/// <param name="top">The Y coordinate of the top edge.</param>
		/// <param name="right">The X coordinate of the right edge.</param>
		/// <param name="bottom">The Y coordinate of the bottom edge.</param>
		public Rectangle(double left, double top, double right, double bottom)
		{
			Position = new Point(left, top);
			// Width and height are derived from the edges, so right must not be less than left nor
			// bottom less than top, or Size throws ArgumentOutOfRangeException. Example: (10, 20,
			// 30, 25) gives a 20 x 5 size at (10; 20).
			Size = new Size(right - left, bottom - top);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Rectangle"/> class.
		/// </summary>
		/// <param name="position">The position of top left corner.</param>
		/// <param name="size">The size of the rectangle.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="position"/> is <c>null</c>.
		/// or
		/// <paramref name="size"/> is <c>null</c>.
		/// </exception>
		public Rectangle(Point position, Size size)
		{
			if (position == null)
				throw new ArgumentNullException("position");
			if (size == null)
				throw new ArgumentNullException("size");
			Position = position;
			Size = size;
		}

		/// <summary>
		/// Gets the X coordinate of the left edge.
		/// </summary>
		public double Left
		{
			get { return Position.X; }
		}

		/// <summary>
		/// Gets the Y coordinate of the top edge.
		/// </summary>
		public double Top
		{
			get { return Position.Y; }
		}

		/// <summary>
		/// Gets the X coordinate of the right edge.
		/// </summary>
		public double Right
		{
			// Right and Bottom are computed, not stored, so they always agree with Position plus
			// Size.
			get { return Position.X + Size.Width; }
		}

		/// <summary>
		/// Gets the Y coordinate of the bottom edge.
		/// </summary>
		public double Bottom
		{
			get { return Position.Y + Size.Height; }
		}

		/// <summary>
		/// Gets the position.
		/// </summary>
		public Point Position { get; private set; }

		/// <summary>
		/// Gets the size.
		/// </summary>
		public Size Size { get; private set; }

		/// <summary>
		/// Returns a string that represents the current instance.
		/// </summary>
		/// <returns>
		/// A string that represents the current instance.
		/// </returns>
		public override string ToString()
		{
			// Point and Size format themselves with invariant culture, giving e.g. "(10; 20) (20;
			// 5)".
			return string.Format("({0}) ({1})", Position, Size);
		}
	}
}
