namespace Aspose.Cells.GridDesktop.Data
{
	using System;
	using System.Diagnostics;
    using System.Drawing;
	/// <summary>
	/// Represents the common base class of shape objects
	/// </summary>
	public abstract class GridShapeDraw
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ShapeData shapeData;
		/// <summary>
		/// Holds the last rotation read from the shape data so it can be put back after drawing
		/// unrotated.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double cachedRotation = 0;

        public abstract Image GetImage();

		internal GridShapeDraw(ShapeData shape)
		{
			shapeData = shape;
		}
		/// <summary>
		/// The width of shape
		/// </summary>
		public int Width
		{
			get { return shapeData.GetWidthPixels(); }
			set { shapeData.SetWidthPixels(value); }
		}

		/// <summary>
		/// The height of shape
		/// </summary>
		public int Height
		{
			get { return shapeData.albv(); }
			set { shapeData.akxy(value); }
		}

		/// <summary>
		/// The index of row in which the upper left corner of the shape resides
		/// </summary>
		public int UpperLeftRow
		{
			get { return shapeData.GetLeft(); }
		}

		/// <summary>
		/// The index of column in which the upper left corner of the shape resides
		/// </summary>
		public int UpperLeftColumn
		{
			get { return shapeData.GetTop(); }
		}
		/// <summary>
		/// The type of this shape.
		/// </summary>
		public GridMsoDrawingType MsoDrawingType
		{
			get { return (GridMsoDrawingType)shapeData.GetKind(); }
		}

		/// <summary>
		/// The horizontal offset of the upper left corner of the shape from the left edge of the cell
		/// </summary>
		public int LeftToCorner
		{
			get { return shapeData.alcg(); }
			set { shapeData.akzg(value); }
		}
		/// <summary>
		/// The vertical offset of the upper left corner of the shape from the top of the cell
		/// </summary>
		public int TopToCorner
		{
			get { return shapeData.alcf(); }
			set { shapeData.akyt(value); }
		}

		internal double GetCachedRotation()
		{
			return cachedRotation;
		}

		internal void UpdateCachedRotation()
		{
			cachedRotation = shapeData.GetRotation();
		}

		/// <summary>
		/// The rotation angle of the shape
		/// </summary>
		public double RotationAngle
		{
			get { return shapeData.GetRotation(); }
			set
			{
				shapeData.SetRotation(value);
				// Keeps the cached angle equal to the stored one, so RestoreRotation after this
				// setter reapplies the new angle.
				UpdateCachedRotation();
			}
		}

		internal void ResetRotation()
		{
			// The angle must be cached before it is zeroed; reversing the two steps would cache
			// zero and lose the rotation.
			this.UpdateCachedRotation();
			shapeData.SetRotation(0d);
		}

		internal void RestoreRotation()
		{
			// Goes through RotationAngle so both the shape data and the cache receive the restored
			// value.
			RotationAngle = GetCachedRotation();
		}

		internal void SetUseShapeSize(bool value)
		{
			useShapeSize = value;
		}

		internal int GetLayoutWidth()
		{
			// Unless the shape size is in use, the layout follows the rendered image, so each call
			// renders it.
			if(!this.useShapeSize)
			{
                return this.GetImage().Width;
			}
			return Width;
		}

		internal int GetLayoutHeight()
		{
			if(!this.useShapeSize)
			{
                return this.GetImage().Height;
			}
			return Height;
		}
		
		internal ShapeData GetShapeData()
		{
			return shapeData;
		}

		internal Rectangle GetBoundingRect()
		{
            // when draw rotated shape, it may clip. 
            int width;
            int height;
			width = this.GetLayoutWidth();
			height = this.GetLayoutHeight();

            // Half the diagonal bounds every corner of the shape at any rotation, and two more
            // pixels allow for rounding. For a 60 by 80 shape the diagonal is 100, so len is 52
            // and the square is 104 on each side.
            int max = (int)Math.Sqrt(width * width + height * height) / 2 + 2;
			int len;
			len = max;
			Rectangle rect = new Rectangle();
			// The square is centred on the shape's layout centre, so at any angle the rotated
			// shape stays inside it.
			rect.X = GetCenterX() - len;
			rect.Y = GetCenterY() - len;
			rect.Width = len * 2;
			rect.Height = len * 2;
			return rect;
		}

		internal int GetCenterX()
		{
			// Integer division rounds the half width down; for a width of 7 the centre lies 3
			// pixels from the left corner.
			return this.LeftToCorner + GetLayoutWidth() / 2;
		}

		internal int GetCenterY()
		{
			return this.TopToCorner + GetLayoutHeight() / 2;
		}
		
		/// <summary>
		/// The index of the column where the lower right corner of the shape is located
		/// </summary>
		public int LowerRightColumn
		{
			get { return shapeData.GetHeight(); }
			set { shapeData.SetHeight(value); }
		}
		/// <summary>
		/// The row number where the lower right corner of the shape is located
		/// </summary>
		public int LowerRightRow
		{
			get { return shapeData.GetWidth(); }
			set { shapeData.SetWidth(value); }
		}

		/// <summary>
		/// Gets/Sets shape's position from back to front.
		/// </summary>
		public int ZOrderPosition
		{
			get { return shapeData.GetIndex(); }
			set { shapeData.SetIndex(value); }
		}

		/// <summary>
		/// Determines whether the shape is a group shape or not.
		/// </summary>
		public bool IsGroup()
		{
			return shapeData.IsGroupContainer();
		}

		/// <summary>
		/// Determines whether the shape is part of a Shape group.
		/// </summary>
		public bool IsInGroup
		{
			get { return shapeData.IsReferenceShape(); }
		}


		/// <summary>
		/// Gets/Sets the alternative text of a shape.
		/// </summary>
		public string AlternativeText
		{
			get { return shapeData.GetAltTextOrDefault(); }
			set { shapeData.SetAltText(value); }
		}

		/// <summary>
		/// Gets/Sets the text of a textbox control
		/// </summary>
		public string Text
		{
			get { return shapeData.GetFirstRunText(); }
			set { shapeData.SetFirstRunText(value); }
		}

		/// <summary>
		/// Gets/Sets the title of a textbox control.
		/// </summary>
		public string Title
		{
			get { return shapeData.GetSourceKey(); }
			set { shapeData.SetSourceKey(value); }
		}

        /// <summary>
        /// Determines whether the image, AutoShape, group shape, or WordArt is locked with the current aspect ratio.
        /// </summary>
        public bool IsLockAspectRatio
        {
            get{ return shapeData.IsTitleLike(); }
            set { shapeData.SetTitleLike(value); }
        }

		/// <summary>
		/// Adds hyperlink to the shape.
		/// </summary>
		/// <param name="address">The hyperlink address.</param>
		/// <returns>Returns hyperlink objects.</returns>
		public GridHyperlink AddHyperlink(string address)
		{
			// The address is stored as paragraph text on the shape, and the returned wrapper
			// refers to that paragraph.
			return new GridHyperlink (shapeData.AddParagraphText(address));
		}

		/// <summary>
		/// Removes the hyperlink from the shape.
		/// </summary>
		public void RemoveHyperlink()
		{
			shapeData.ClearParagraphText();
		}

		/// <summary>
		/// Gets the hyperlink of a shape.
		/// </summary>
		public GridHyperlink Hyperlink
		{
			// A new wrapper over the first paragraph is returned on every read.
			get { return new GridHyperlink (shapeData.GetFirstParagraph());}
		}

		/// <summary>
		/// Moves this clip to the specified range.
		/// </summary>
		/// <param name="upperLeftRow">Upper left row</param>
		/// <param name="upperLeftColumn">Upper left coulmn</param>
		/// <param name="lowerRightRow">Lower right row</param>
		/// <param name="lowerRightColumn">Lower right coulmn</param>
		public void MoveToRange(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn)
		{
			shapeData.SetRawBounds(upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn);
		}

		/// <summary>
		/// Gets/Sets the horizontal position of the shape.
		/// </summary>
		public int Left
		{
			get { return shapeData.albz(); }
			set { shapeData.akxz(value); }
		}

		/// <summary>
		/// Gets/Sets the vertical position of the shape.
		/// </summary>
		public int Top
		{
			get { return shapeData.alcc(); }
			set { shapeData.akyi(value);}
		}

		/// <summary>
		/// Gets/Sets the horizontal position of the shape right edge.
		/// </summary>
		public int Right
		{
			get { return shapeData.GetRight(); }
			set { shapeData.SetRight(value); }
		}

		/// <summary>
		/// Gets/Sets the vertical position of the shape bottom edge.
		/// </summary>
		public int Bottom
		{
			get { return shapeData.GetBottom(); }
			set { shapeData.SetBottom(value); }
		}

		/// <summary>
		/// The actual width of the shape, in pixels
		/// </summary>
		public int ActualWidth
		{
			get
			{
				return (int)(shapeData.GetBounds().Width);
			}
		}
		/// <summary>
		/// The actual height of the shape, in pixels
		/// </summary>
		public int ActualHeight
		{
			get
			{
				return (int)shapeData.GetBounds().Height;
			}
		}
		/// <summary>
		/// Aligns the shape according to top-right corner.
		/// </summary>
		/// <param name="topRow">The row where the top-right corner of the shape resides</param>
		/// <param name="rightColumn">The column where the right of the shape resides</param>
		public void AlignTopRightCorner(int topRow, int rightColumn)
		{
			shapeData.ShiftAlongAxis(topRow, rightColumn);
		}


		/// <summary>
		/// Gets/sets the name of the shape's object
		/// </summary>
		public string Name
		{
			get { return shapeData.GetName(); }
			set { shapeData.SetName(value); }
		}

		/// <summary>
		/// Gets/sets whether the shape's object is hidden or not
		/// </summary>
		public bool IsHidden
		{
			get { return shapeData.GetWrapFlag(); }
			set { shapeData.SetWrapFlag(value); }
		}

		/// <summary>
		/// Gets/sets whether the shape's object is locked or not
		/// </summary>
		public bool IsLocked
		{
			get { return shapeData.IsDrawn(); }
			set { shapeData.SetAttributeFlag(value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool useShapeSize;
	}
}
