using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Drawing;

namespace GalnoRas.Viewer.Options
{
	//
	// 요약:
	//     Tile instruct about the part of region that will be rendered as independent image.
	//     Rendering a small part of the page at a time will provide a significant performance
	//     increase.
	//     Please note that not every format is supported. If format is not supported, the viewer
	//     renders full region ignoring incoming tile.
	[ComVisible(false)]
	public class Tile
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int startPointX;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int startPointY;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int width;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int height;

		public int StartPointX => startPointX;

		public int StartPointY => startPointY;

		public int Width => width;

		public int Height => height;

		/// <summary>
		/// Both checks run before any field is set, so a tile that fails them is never built. A
		/// start point of zero is allowed, but width and height must be at least 1.
		/// </summary>
		public Tile(int startPointX, int startPointY, int width, int height)
		{
			if (startPointX < 0 || startPointY < 0)
			{
				throw new ArgumentException("The tile start point coordinate has negative value. Please set non-negative values for coordinates.");
			}
			if (width < 1 || height < 1)
			{
				throw new ArgumentException("The tile width and height should be bigger than zero.");
			}
			SetStartPointX(startPointX);
			SetStartPointY(startPointY);
			SetWidth(width);
			SetHeight(height);
		}

		private void SetStartPointX(int value)
		{
			startPointX = value;
		}

		private void SetStartPointY(int value)
		{
			startPointY = value;
		}

		private void SetWidth(int value)
		{
			width = value;
		}

		private void SetHeight(int value)
		{
			height = value;
		}

		/// <summary>
		/// The end point is exclusive: a tile starting at X 10 with width 20 ends at 30. The sum is
		/// not range-checked.
		/// </summary>
		public int GetEndPointX()
		{
			return StartPointX + Width;
		}

		public int GetEndPointY()
		{
			return StartPointY + Height;
		}
	}
}
