using System;
using Aspose.Cells.GridDesktop;
using System.Drawing;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents a drawing object. It is parent of all type of shape.
	/// </summary>
	public abstract class GridShapeDraw
	{
		/// <summary>
		/// Every public member delegates to this wrapped shape. The wrapper keeps no shape state of
		/// its own except the rotation snapshot and the size flag below.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DrawingShape shape;
		
		/// <summary>
		/// Holds the angle saved by ResetRotation so that RestoreRotation can put it back. The
		/// RotationAngle setter keeps it in step.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double cachedRotationAngle;
		
		/// <summary>
		/// When false, the effective size comes from the image returned by GetImage rather than
		/// from Width and Height.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool UseOverrideSize;

		/// <summary>
		/// When implemented in a derived class, gets the current MetaFile.
		/// </summary>
        public abstract Image GetImage();

		/// <summary>
		/// The shape passed in is stored as is and used by every member.
		/// </summary>
		internal GridShapeDraw(DrawingShape drawingShape)
		{
			this.shape = drawingShape;
		}

		/// <summary>
		/// Returns or sets the offset of width.
		/// </summary>
		public int Width
		{
			get
			{
				return this.shape.abwo();
			}
			set
			{
				this.shape.abwp(value);
			}
		}

		/// <summary>
		/// Returns or sets the offset of height
		/// </summary>
		public int Height
		{
			get
			{
				return this.shape.abwt();
			}
			set
			{
				this.shape.absv(value);
			}
		}

		/// <summary>
		/// Returns start row index.
		/// </summary>
		public int UpperLeftRow
		{
			get
			{
				return this.shape.abwa();
			}
		}

		/// <summary>
		/// Returns start column index.
		/// </summary>
		public int UpperLeftColumn
		{
			get
			{
				return this.shape.abwc();
			}
		}

		/// <summary>
		/// Returns shape type.
		/// </summary>
		public GridMsoDrawingType MsoDrawingType
		{
			get
			{
				return (GridMsoDrawingType)this.shape.abvq();
			}
		}

		/// <summary>
		/// Returns or sets the distance between the left edge of the shape bounding box
        /// and the left edge of  upper left corner cell.
		/// </summary>
		public int LeftToCorner
		{
			get
			{
				return this.shape.abxe();
			}
			set
			{
				this.shape.abuc(value);
			}
		}

		/// <summary>
		/// Gets or sets the distance between top edge of the shape bounding box
        /// and the top edge of upper left corner cell.
		/// </summary>
		public int TopToCorner
		{
			get
			{
				return this.shape.abxd();
			}
			set
			{
				this.shape.abtq(value);
			}
		}

		internal double CachedRotationAngle()
		{
			return this.cachedRotationAngle;
		}

		internal void RefreshCachedRotation()
		{
			this.cachedRotationAngle = this.shape.abuh();
		}

		/// <summary>
		/// Gets or sets rotation angle
		/// </summary>
		public double RotationAngle
		{
			get
			{
				return this.shape.abuh();
			}
			set
			{
				this.shape.abtb(value);
				// Refreshing after the set keeps the snapshot equal to the new angle, so a later
				// RestoreRotation does not bring back an older value.
				this.RefreshCachedRotation();
			}
		}

		/// <summary>
		/// Saves the current angle and then sets it to zero, so the shape can be handled unrotated
		/// until RestoreRotation is called.
		/// </summary>
		internal void ResetRotation()
		{
			// This must run before the angle is set to 0. If the order were reversed, the snapshot
			// would hold 0 and RestoreRotation would leave the shape unrotated.
			this.RefreshCachedRotation();
			this.shape.abtb(0d);
		}

		internal void RestoreRotation()
		{
			// Goes through the property setter, so the snapshot is refreshed to the restored angle
			// as well.
			this.RotationAngle = this.CachedRotationAngle();
		}

		internal void SetUseOverrideSize(bool useOverrideSize)
		{
			this.UseOverrideSize = useOverrideSize;
		}

		/// <summary>
		/// Without the override, the width is read from a freshly requested image on every call,
		/// not from Width.
		/// </summary>
		internal int GetEffectiveWidth()
		{
			if (!this.UseOverrideSize)
			{
				return this.GetImage().Width;
			}
			return this.Width;
		}

		internal int GetEffectiveHeight()
		{
			if (!this.UseOverrideSize)
			{
				return this.GetImage().Height;
			}
			return this.Height;
		}

		internal DrawingShape GetShapeObject()
		{
			return this.shape;
		}

        /// <summary>
        /// Returns a square centred on the shape that contains it at any rotation angle, because
        /// its half side is never less than half the diagonal.
        /// </summary>
        internal Rectangle GetBoundingRectangle()
        {
            int width2;
            int height2;
            Rectangle boundsRect = new Rectangle();
            width2 = this.GetEffectiveWidth();
            height2 = this.GetEffectiveHeight();
            // This is half the diagonal plus a margin of 2. For example, 30 by 40 gives a diagonal
            // of 50, so l is 27 and the square is 54 wide.
            int l = ((int)Math.Sqrt((double)(width2 * width2 + height2 * height2))) / 2 + 2;
            boundsRect.X = this.GetCenterX() - l;
            int hf2 = this.GetCenterY();
            boundsRect.Y = hf2 - l;
            boundsRect.Width = l * 2;
            boundsRect.Height = l * 2;
            return boundsRect;
        }

		/// <summary>
		/// Integer division truncates, so a width of 31 puts the centre 15 past LeftToCorner.
		/// </summary>
		internal int GetCenterX()
		{
			int width2;
			int num = this.LeftToCorner;
			width2 = this.GetEffectiveWidth();
			return num + width2 / 2;
		}

		internal int GetCenterY()
		{
			int height2;
			int num = this.TopToCorner;
			height2 = this.GetEffectiveHeight();
			return num + height2 / 2;
		}

		/// <summary>
		/// Gets or sets column index of lower right cell bounding with this shape
		/// </summary>
		public int LowerRightColumn
		{
			get
			{
				return this.shape.abwh();
			}
			set
			{
				this.shape.abwi(value);
			}
		}

		/// <summary>
		///  Gets or sets row index of lower right cell bounding with this shape
		/// </summary>
		public int LowerRightRow
		{
			get
			{
				return this.shape.abwe();
			}
			set
			{
				this.shape.abuw(value);
			}
		}

		/// <summary>
		///  Gets or sets the position in Z-Order.
		/// </summary>
		public int ZOrderPosition
		{
			get
			{
				return this.shape.abta();
			}
			set
			{
				this.shape.abtb(value);
			}
		}

		/// <summary>
		/// Return if the shape is group shape.
		/// </summary>
		/// <returns>if the shape is group shape return true; otherwise return false.</returns>
		public bool IsGroup()
		{
			return this.shape.abvd();
		}

		/// <summary>
		/// Returns  if current shape is in a group.
		/// </summary>
		public bool IsInGroup
		{
			get
			{
				return this.shape.abvh();
			}
		}

        /// <summary>
        /// Gets/sets the alternative text of this shape
        /// </summary>
        public string AlternativeText
        {
            get
            {
                return this.shape.abtk();
            }
            set
            {
                this.shape.abti(value);
            }
        }

		/// <summary>
		/// Gets or sets the text displaying on the shape.
		/// </summary>
		public string Text
		{
			get
			{
				return this.shape.abuk();
			}
			set
			{
				this.shape.abuw(value);
			}
		}

		/// <summary>
		/// Gets or sets the title of  the object
		/// </summary>
		public string Title
		{
			get
			{
				return this.shape.abtl();
			}
			set
			{
				this.shape.abtj(value);
			}
		}

		/// <summary>
		/// Gets or sets whether to lock aspect ratio.
		/// </summary>
		public bool IsLockAspectRatio
		{
			get
			{
				return this.shape.abue();
			}
			set
			{
				this.shape.abtb(value);
			}
		}

		/// <summary>
		/// Adds hyperlink to the shape
		/// </summary>
		/// <param name="address">hyperlink address.</param>
		public GridHyperlink AddHyperlink(string address)
		{
			// Returns a new wrapper around the hyperlink the shape creates for the given address.
			return new GridHyperlink(this.shape.abuk(address));
		}

		/// <summary>
		/// Removes hyperlink from the shape.
		/// </summary>
		public void RemoveHyperlink()
		{
			this.shape.abul();
		}

		/// <summary>
		/// Gets hyperlink of the shape.
		/// </summary>
		public GridHyperlink Hyperlink
		{
			get
			{
				// A new wrapper is built on every read, so two reads never return the same object.
				return new GridHyperlink(this.shape.abum());
			}
		}

		/// <summary>
		/// Move the drawing object to new location.
		/// </summary>
		public void MoveToRange(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn)
		{
			this.shape.absu(upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn);
		}

		/// <summary>
		/// Returns or sets the left edge of the object.
		/// </summary>
		public int Left
		{
			get
			{
				return this.shape.abwx();
			}
			set
			{
				this.shape.absw(value);
			}
		}

		/// <summary>
		/// Returns or sets the top edge of the object.
		/// </summary>
		public int Top
		{
			get
			{
				return this.shape.abxa();
			}
			set
			{
				this.shape.abtf(value);
			}
		}

		/// <summary>
		/// Returns or sets the right edge of the object.
		/// </summary>
		public int Right
		{
			get
			{
				return this.shape.abwk();
			}
			set
			{
				this.shape.abwl(value);
			}
		}

		/// <summary>
		/// Returns or sets the bottom edge of the object.
		/// </summary>
		public int Bottom
		{
			get
			{
				return this.shape.abwm();
			}
			set
			{
				this.shape.abwn(value);
			}
		}

		/// <summary>
		/// Returns the actual width of the object.
		/// </summary>
		public int ActualWidth
		{
			get
			{
				// The cast drops the fractional part, so 12.9 becomes 12.
				return (int)this.shape.abyb().Width;
			}
		}

		/// <summary>
		/// Returns the actual height of the shape.
		/// </summary>
		public int ActualHeight
		{
			get
			{
				return (int)this.shape.abyb().Height;
			}
		}

		/// <summary>
		/// Aligns top right corner of the shape to the specified top left corner and top right corner.
		/// </summary>
		public void AlignTopRightCorner(int topRow, int rightColumn)
		{
			this.shape.absu(topRow, rightColumn);
		}

		/// <summary>
		/// Gets or sets the name of the shape
		/// </summary>
		public string Name
		{
			get
			{
				return this.shape.abtg();
			}
			set
			{
				this.shape.abtg(value);
			}
		}

		/// <summary>
		/// Gets or sets whether the shape is hidden.
		/// </summary>
		public bool IsHidden
		{
			get
			{
				return this.shape.abud();
			}
			set
			{
				this.shape.absu(value);
			}
		}

		/// <summary>
		/// Gets or sets whether the shape is locked.
		/// </summary>
		public bool IsLocked
		{
			get
			{
				return this.shape.abvo();
			}
			set
			{
				this.shape.abti(value);
			}
		}
	}
}
