using System;
using System.Collections.Generic;
using Newtonsoft.Json;

#if MOBILE
#if AVALONIA
using Avalonia;
using Avalonia.Media;
#else
using Android.Graphics;
using Android.Graphics.Drawables;
using Pen = Aspose.Drawing.Pen;
using Color = Aspose.Drawing.Color;
using Font = Aspose.Drawing.Font;
using Point = Aspose.Drawing.Point;
using PointF = Aspose.Drawing.PointF;
using Rectangle = Aspose.Drawing.Rectangle;
using TextRenderingHint = SelneNo.Intermediate.TextRenderingHint;
using FontStyle = Aspose.Drawing.FontStyle;
#endif
#else
using SelneNo.Internal;
using System.Drawing.Drawing2D;
#if !LIGHT
using System.Drawing.Text;
#endif
using Microsoft.Win32;
#endif


namespace SelneNo.ImageOptions
{
	/// <summary>
	/// Represents options for Converting of vector formats.
	/// </summary>
	[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
	public class VectorRasterizationOptions : ICloneable
	{
		[JsonProperty] private float pageHeight;
		[JsonProperty] private float pageWidth;
		private float borderX;
		private float borderY;
		private bool centerDrawing;
		private Color backgroundColor = Color.White;
		private Color drawColor = Color.Black;
		private SmoothingMode smoothingMode;
		private TextRenderingHint textRenderingHint;
		private PositioningTypes positionTypes = PositioningTypes.DefinedByOptions;

		private Dictionary<string, string> _tx = null;

		/// <summary>
		/// Initializes a new instance of <see cref="VectorRasterizationOptions"/> class.
		/// </summary>
		public VectorRasterizationOptions()
		{
		}

		/// <summary>
		/// Gets or sets the border for X axis.
		/// </summary>
		[JsonProperty]
		public float BorderX
		{
			get
			{
				return this.borderX;
			}
			set
			{
				this.borderX = value;
			}
		}

		/// <summary>
		/// Gets or sets the border for Y axis.
		/// </summary>
		[JsonProperty]
		public float BorderY
		{
			get
			{
				return this.borderY;
			}
			set
			{
				this.borderY = value;
			}
		}

		[JsonProperty]
		public bool CenterDrawing
		{
			get
			{
				return centerDrawing;
			}
			set
			{
				this.centerDrawing = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the page.
		/// </summary>
		/// <value>
		/// The height of the page.
		/// </value>
		public float PageHeight
		{
			get
			{
				return this.pageHeight;
			}
			set
			{
				this.pageHeight = value;
			}
		}

		public SizeF PageSize
		{
			get
			{
				return new SizeF(
					this.PageWidth,
					this.PageHeight);
			}
			set
			{
				this.PageHeight = value.Height;
				this.PageWidth = value.Width;
			}
		}

		/// <summary>
		/// Gets or sets the width of the page.
		/// </summary>
		/// <value>
		/// The width of the page.
		/// </value>
		public float PageWidth
		{
			get
			{
				return this.pageWidth;
			}
			set
			{
				this.pageWidth = value;
			}
		}

		[JsonProperty]
		public Color BackgroundColor
		{
			get
			{
				return this.backgroundColor;
			}
			set
			{
				this.backgroundColor = value;
			}
		}

		[JsonProperty]
		public Color DrawColor
		{
			get
			{
				return this.drawColor;
			}
			set
			{
				this.drawColor = value;
			}
		}

		[JsonProperty]
		public SmoothingMode SmoothingMode
		{
			get
			{
				return this.smoothingMode;
			}
			set
			{
				this.smoothingMode = value;
			}
		}

		[JsonProperty]
		public TextRenderingHint TextRenderingHint
		{
			get
			{
				return this.textRenderingHint;
			}
			set
			{
				this.textRenderingHint = value;
			}
		}

		[JsonProperty]
		public PositioningTypes Positioning
		{
			get
			{
				return this.positionTypes;
			}
			set
			{
				this.positionTypes = value;
			}
		}

		/// <summary>
		/// Gets replaced text mapping.
		/// </summary>
		[JsonProperty]
		public Dictionary<string, string> ReplaceTextMapping
		{
			get
			{
				return this._tx;
			}
			set
			{
				this._tx = value;
			}
		}


		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		///
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="vectorRasterizationOptions">The vector rasterization options.</param>
		public virtual void CopyTo(VectorRasterizationOptions vectorRasterizationOptions)
		{
			vectorRasterizationOptions.PageSize = PageSize;
			vectorRasterizationOptions.SmoothingMode = this.SmoothingMode;
			vectorRasterizationOptions.TextRenderingHint = this.TextRenderingHint;
			vectorRasterizationOptions.BackgroundColor = BackgroundColor;
			vectorRasterizationOptions.BorderX = BorderX;
			vectorRasterizationOptions.BorderY = BorderY;
			vectorRasterizationOptions.CenterDrawing = CenterDrawing;
#if !MOBILE
			vectorRasterizationOptions.DrawColor = DrawColor;
#endif
			vectorRasterizationOptions.Positioning = Positioning;
			vectorRasterizationOptions.ReplaceTextMapping = ReplaceTextMapping;
		}

		internal static SizeF ComputeAspectSize(SizeF size, SizeF defaultSize)
		{
			if (defaultSize.Width <= 0 || defaultSize.Height <= 0)
			{
				throw new ArgumentOutOfRangeException(
					nameof(defaultSize),
					$"{nameof(defaultSize)} must be positive number.");
			}

			var result = size;
			if ((size.Width < 0f) || (size.Height < 0f))
			{
				result = defaultSize;
			}
			else if (size.IsEmpty || ((size.Width == 0f) && (size.Height == 0f)))
			{
				result = defaultSize;
			}
			else if ((size.Width == 0f) && (size.Height != 0f))
			{
				result = new SizeF(size.Height / defaultSize.Height * defaultSize.Width, size.Height);
			}
			else if ((size.Width != 0f) && (size.Height == 0f))
			{
				result = new SizeF(size.Width, size.Width / defaultSize.Width * defaultSize.Height);
			}

			return result;
		}
		
		internal static T CloneAs<T>(VectorRasterizationOptions vectorRasterizationOptions)
			where T: VectorRasterizationOptions, ICloneable
		{
			T result = Activator.CreateInstance<T>();
			if (vectorRasterizationOptions != null)
			{
				vectorRasterizationOptions.CopyTo(result);
			}

			return result;
		}
	}
}
