/*
 * JPEG load options: a public decoder quality setting plus internal get and set methods for
 * entropy tables, quantization tables and a colour mode, reachable only inside the assembly.
 */
using SelneNo.FileFormats.Jpeg;
namespace SelneNo.ImageLoadOptions
{
	public class JpegLoadOptions : LoadOptions
	{
		private JpegDecoderQuality jpegDecoderQuality;

		private EntropyTable[] entropyTables;

		private QuantizationTable[] quantizationTables;

		/// <summary>
		/// The only field with an explicit start value; both table arrays stay null until their
		/// setters are called.
		/// </summary>
		private JpegCompressionColorMode colorMode = JpegCompressionColorMode.Auto;

		public JpegDecoderQuality JpegDecoderQuality
		{
			get
			{
				return this.jpegDecoderQuality;
			}
			set
			{
				this.jpegDecoderQuality = value;
			}
		}

		public JpegLoadOptions()
		{
		}

		internal EntropyTable[] GetEntropyTables()
		{
			// Returns the stored array itself, so changes made through it also change these
			// options.
			return this.entropyTables;
		}

		internal void SetEntropyTables(EntropyTable[] value)
		{
			this.entropyTables = value;
		}

		internal QuantizationTable[] GetQuantizationTables()
		{
			return this.quantizationTables;
		}

		internal void SetQuantizationTables(QuantizationTable[] value)
		{
			this.quantizationTables = value;
		}

		internal JpegCompressionColorMode GetColorMode()
		{
			return this.colorMode;
		}

		internal void SetColorMode(JpegCompressionColorMode value)
		{
			this.colorMode = value;
		}
	}
}
