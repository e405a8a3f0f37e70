namespace Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers
{
	using System;

	/// <summary>
	/// Represents CMYK color space adjustments.
	/// </summary>
	public class CmykCorrection
	{
		/// <summary>
		/// The cyan value.
		/// </summary>
		private short cyan;

		/// <summary>
		/// The magenta value.
		/// </summary>
		private short magenta;

		/// <summary>
		/// The yellow value.
		/// </summary>
		private short yellow;

		/// <summary>
		/// The black value.
		/// </summary>
		private short black;

		/// <summary>
		/// Initializes a new instance of the <see cref="CmykCorrection"/> class.
		/// </summary>
		public CmykCorrection()
		{
		}

		/// <summary>
		/// Gets or sets the cyan.
		/// </summary>
		/// <value>
		/// The cyan.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Invalid value</exception>
		public short Cyan
		{
			get
			{
				// Before any set this returns 0, the field default, which already lies inside the
				// allowed range.
				return cyan;
			}

			set
			{
				// Both bounds are inclusive, so -100 and 100 are accepted while 101 or -101 throw.
				if (value >= -100 && value <= 100)
				{
					cyan = value;
				}
				else
				{
					// On rejection the field keeps its previous value, so a failed set leaves the
					// object unchanged.
					throw new ArgumentOutOfRangeException("Invalid value");
				}
			}
		}

		/// <summary>
		/// Gets or sets the magenta.
		/// </summary>
		/// <value>
		/// The magenta.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Invalid value</exception>
		public short Magenta
		{
			get
			{
				return magenta;
			}

			set
			{
				// Same inclusive -100 to 100 check as Cyan.
				if (value >= -100 && value <= 100)
				{
					magenta = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("Invalid value");
				}
			}
		}

		/// <summary>
		/// Gets or sets the yellow.
		/// </summary>
		/// <value>
		/// The yellow.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Invalid value</exception>
		public short Yellow
		{
			get
			{
				return yellow;
			}

			set
			{
				// Same inclusive -100 to 100 check as Cyan.
				if (value >= -100 && value <= 100)
				{
					yellow = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("Invalid value");
				}
			}
		}

		/// <summary>
		/// Gets or sets the black.
		/// </summary>
		/// <value>
		/// The black.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Invalid value</exception>
		public short Black
		{
			get
			{
				return black;
			}

			set
			{
				// Same inclusive -100 to 100 check as Cyan.
				if (value >= -100 && value <= 100)
				{
					black = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("Invalid value");
				}
			}
		}
	}
}
