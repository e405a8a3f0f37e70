using System;
using System.Diagnostics;
using System.Drawing;

namespace GalnoRas.Assembly
{
	/// <summary>
	/// Provides settings for <see cref="DocumentBarcode"/>. 
	/// </summary>
	public class BarcodeSettings : AssemblyDataSource
	{
		#region Fields

		/// <summary>
		/// Defaults are millimetres, a 0.6 × 2.0 base dimension and a resolution of 96.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		GraphicsUnit graphicsUnit = GraphicsUnit.Millimeter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		float baseXDimension = 0.6f;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		float baseYDimension = 2.0f;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		float resolution = 96.0f;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool useAutoCorrection = true;

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Only code inside this assembly can create instances.
		/// </summary>
		internal BarcodeSettings()
		{
		}

		#endregion //Constructors

		#region Properties
		
		/// <summary>
		/// Gets or sets the unit of measure used for barcode dimension.
		/// </summary>
		public GraphicsUnit GraphicsUnit
		{
			get { return graphicsUnit; }
			set
			{
				// Validation happens before assignment, so a rejected unit leaves the previous
				// value in place.
				CheckGraphicsUnit(value);
				graphicsUnit = value;
			}
		}

		/// <summary>
		/// Gets or sets the width value used by a barcode for the pixel.
		/// </summary>
		public float BaseXDimension
		{
			get { return baseXDimension; }
			set
			{
				CheckValue(value);
				baseXDimension = value;
			}
		}

		/// <summary>
		/// Gets or sets the height value used by a barcode for the pixel.
		/// </summary>
		public float BaseYDimension
		{
			get { return baseYDimension; }
			set
			{
				CheckValue(value);
				baseYDimension = value;
			}
		}

		/// <summary>
		/// Gets or sets the both horizontal and vertical resolution.
		/// </summary>
		public float Resolution
		{
			get { return resolution; }
			set
			{
				CheckValue(value);
				resolution = value;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal resolution.
		/// </summary>
		/// <remarks>Use the <see cref="BarcodeSettings.Resolution"/> property for both horizontal and vertical resolution.</remarks>
		[Obsolete("Use the Resolution property for both horizontal and vertical resolution.")]
		public float XResolution
		{
			// XResolution and YResolution share the single Resolution value, so setting either one
			// changes both.
			get { return Resolution; }
			set { Resolution = value; }
		}
		

		/// <summary>
		/// Gets or sets the vertical resolution.
		/// </summary>
		/// <remarks>Use the <see cref="BarcodeSettings.Resolution"/> property for both horizontal and vertical resolution.</remarks>
		[Obsolete("Use the Resolution property for both horizontal and vertical resolution.")]
		public float YResolution
		{
			get { return Resolution; }
			set { Resolution = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use undefined dimensions automatic correction or not.
		/// </summary>
		public bool UseAutoCorrection
		{
			get { return useAutoCorrection; }
			set { useAutoCorrection = value; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Only Document, Millimeter, Inch, Pixel and Point pass. World, Display and any undefined
		/// value throw ArgumentOutOfRangeException.
		/// </summary>
		static void CheckGraphicsUnit(GraphicsUnit value)
		{
			switch (value)
			{
				case GraphicsUnit.Document:
				case GraphicsUnit.Millimeter:
				case GraphicsUnit.Inch:
				case GraphicsUnit.Pixel:
				case GraphicsUnit.Point:
					break;
				default:
					throw new ArgumentOutOfRangeException("value", "The specified graphics unit is unexpected.");
			}
		}

		static void CheckValue(float value)
		{
			// Zero, negatives and NaN are rejected. Positive infinity is neither, so it passes.
			if ((value <= 0)|| float.IsNaN(value))
				throw new ArgumentOutOfRangeException("value", "A positive floating-point value expected.");
		}

		#endregion //Methods
	}
}
