/*
 * Describes a selection that is a single rectangle and answers each pixel from the rectangle's
 * edges instead of storing pixels.
 */
using System;
using RL = SelneNo.Rectangle;

namespace SelneNo.MagicWand.ImageMasks
{
	public class RectangleMask : ImageMask
	{
		private RL _selectedArea;

		/// <summary>
		/// The mask reaches from the origin to the rectangle's far corner; x 10, y 5, width 20 and
		/// height 10 give a 30 by 15 mask.
		/// </summary>
		public RectangleMask(int x, int y, int width, int height)
			: base(x + width, y + height)
		{
			_selectedArea = new RL(x, y, width, height);
		}

		public RectangleMask(RL selectedArea)
			: base(selectedArea.Right, selectedArea.Bottom)
		{
			_selectedArea = selectedArea;
		}

		public override Rectangle SelectionBounds
		{
			get
			{
				// Negative left or top edges are clamped to 0.
				int left = _selectedArea.X < 0 ? 0 : _selectedArea.X;
				int top = _selectedArea.Y < 0 ? 0 : _selectedArea.Y;
				return new Rectangle(left,top, _selectedArea.Right - left, _selectedArea.Bottom - top);
			}
		}

		public override bool this[int x, int y]
		{
			get
			{
				// Coordinates outside the mask throw rather than return false.
				if (x >= Width || x < 0)
					throw new ArgumentOutOfRangeException("x");
				if (y >= Height || y < 0)
					throw new ArgumentOutOfRangeException("y");
				return x < _selectedArea.Right && y < _selectedArea.Bottom && x >= _selectedArea.Left && y >= _selectedArea.Top;
			}
		}

		public override ImageMask Inflate(int size)
		{
			_selectedArea.Inflate(size, size);
			Width = _selectedArea.Right;
			Height = _selectedArea.Bottom;
			return this;
		}

		public override ImageMask Crop(RL rectangle)
		{
			// Moves the area into the cropped coordinates, then intersects it with the new bounds.
			_selectedArea.X -= rectangle.X;
			_selectedArea.Y -= rectangle.Y;
			Width = rectangle.Width;
			Height = rectangle.Height;
			_selectedArea.Intersect(new RL(0, 0, Width, Height));
			return this;
		}

		public override object Clone()
		{
			return new RectangleMask(_selectedArea) {Source = this.Source};
		}
	}
}
