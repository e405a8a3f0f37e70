using System.Runtime.InteropServices;
using AsyncSl = Aspose.Slides;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Resolution
	/// </summary>
	[ComVisible(false)]
	public class Resolution
	{
		#region Fields

		/// <summary>
		/// Resolution 330 dpi
		/// </summary>
		public static readonly Resolution Dpi330 = new Resolution(330);

		/// <summary>
		/// Resolution 220 dpi
		/// </summary>
		public static readonly Resolution Dpi220 = new Resolution(220);

		/// <summary>
		/// Resolution 150 dpi
		/// </summary>
		public static readonly Resolution Dpi150 = new Resolution(150);

		/// <summary>
		/// Resolution 96 dpi
		/// </summary>
		public static readonly Resolution Dpi96 = new Resolution(96);

		/// <summary>
		/// Resolution 72 dpi
		/// </summary>
		public static readonly Resolution Dpi72 = new Resolution(72);

		/// <summary>
		/// Source document resolution.
		/// </summary>
		public static readonly Resolution DocumentResolution = new Resolution(0);

		/// <summary>
		/// A value of 0 means the source document resolution. Any int is accepted, including
		/// negatives, and there is no public setter after construction.
		/// </summary>
		private int value;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Resolution"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public Resolution(int value)
		{
			// No range check is made, so the shared presets and user-created instances store their
			// value as given.
			SetValue(value);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public int Value
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">The value.</param>
		private void SetValue(int value)
		{
			this.value = value;
		}

		/// <summary>
		/// Gets the pictures compression.
		/// </summary>
		/// <returns></returns>
		internal AsyncSl.Export.PicturesCompression GetPicturesCompression()
		{
			// Each range is half-open and rounds down to the nearest preset at or below the value.
			// For example, 200 gives Dpi150, 96 gives Dpi96, 95 gives Dpi72, and 1000 gives
			// Dpi330.
			int resolution = this.Value;

			if (resolution > 0 && resolution < 96)
			{
				return AsyncSl.Export.PicturesCompression.Dpi72;
			}
			if (resolution >= 96 && resolution < 150)
			{
				return AsyncSl.Export.PicturesCompression.Dpi96;
			}
			if (resolution >= 150 && resolution < 220)
			{
				return AsyncSl.Export.PicturesCompression.Dpi150;
			}
			if (resolution >= 220 && resolution < 330)
			{
				return AsyncSl.Export.PicturesCompression.Dpi220;
			}
			if (resolution >= 330)
			{
				return AsyncSl.Export.PicturesCompression.Dpi330;
			}

			// Reached only when the value is 0 or negative.
			return AsyncSl.Export.PicturesCompression.DocumentResolution;
		}

		#endregion
	}
}
