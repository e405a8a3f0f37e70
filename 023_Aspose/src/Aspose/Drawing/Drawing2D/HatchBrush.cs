using Aspose.Drawing;

namespace Aspose.Drawing.Drawing2D
{
	/// <summary>
	/// Encapsulates a <see cref="Aspose.Drawing.Brush"/> with a hatch style.
	/// </summary>    
	public sealed class HatchBrush : Brush
	{
		/// <summary>
		/// All three fields are readonly, so a brush never changes after construction and a copy
		/// can share nothing mutable.
		/// </summary>
		private readonly HatchStyle _hatchStyle;
		private readonly Color _foreGroundColor;
		private readonly Color _backGroundColor;

		/// <summary>
		/// Initializes a new <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object with the specified 
		/// hatch style and foreground color.
		/// </summary>
		/// <param name="hatchstyle">A <see cref="Aspose.Drawing.Drawing2D.HatchStyle"/> enumeration that represents the pattern of 
		/// this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.</param>
		/// <param name="foreColor">A <see cref="Aspose.Drawing.Color"/> structure that represents the color of the lines 
		/// drawn by this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.</param>
		public HatchBrush(HatchStyle hatchstyle, Color foreColor) : this(hatchstyle, foreColor, Color.Black)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object with the specified hatch style, 
		/// foreground color, and background color.
		/// </summary>
		/// <param name="hatchstyle">A <see cref="Aspose.Drawing.Drawing2D.HatchStyle"/> enumeration that represents the pattern of 
		/// this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.</param>
		/// <param name="foreColor">A <see cref="Aspose.Drawing.Color"/> structure that represents the color of the lines drawn 
		/// by this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.</param>		
		public HatchBrush(HatchStyle hatchstyle, Color foreColor, Color backColor)
		{
			this._hatchStyle = hatchstyle;
			_foreGroundColor = foreColor;
			_backGroundColor = backColor;
		}

		/// <summary>
		/// Leaves every field at its default, a zero hatch style and default colours; no shown code
		/// calls it.
		/// </summary>
		private HatchBrush()
		{
		}
		#region Properties

	    /// <summary>
		/// Gets a <see cref="Aspose.Drawing.Drawing2D.HatchStyle"/> enumeration that represents
		/// this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.
		/// </summary>
		public HatchStyle HatchStyle
		{
			get
			{ 
				return _hatchStyle; 
			}
		}

		/// <summary>
		/// Gets a <see cref="Aspose.Drawing.Color"/> structure that represents the color of lines
		/// drawn by this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.
		/// </summary>
		public Color ForegroundColor
		{
			get
			{ 
				return (Color)(_foreGroundColor);
			}
		}

		/// <summary>
		/// Gets a <see cref="Aspose.Drawing.Color"/> structure that represents the background 
		/// color of this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.
		/// </summary>
		public Color BackgroundColor
		{
			get
			{ 
				return (Color)(_backGroundColor);
			}
		}
		#endregion
	
		#region Methods
	    /// <summary>
		/// Creates an exact copy of this <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object.
		/// </summary>
		/// <returns>The new <see cref="Aspose.Drawing.Drawing2D.HatchBrush"/> object that this method creates.</returns>
		public override object Clone()
		{
			return new HatchBrush(this.HatchStyle, this.ForegroundColor, this.BackgroundColor);
		}

		#endregion

	}
}
