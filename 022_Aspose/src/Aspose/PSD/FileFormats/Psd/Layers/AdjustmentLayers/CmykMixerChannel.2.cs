/*
 * Gives named access to the four CMYK values of a mixer channel, each read or written as a short
 * at a fixed index.
 */
namespace Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers
{
	public class CmykMixerChannel : MixerChannel
	{
		public short Cyan
		{
			get
			{
				// Indices run cyan 0, magenta 1, yellow 2, black 3.
				return GetShortByIndex(0);
			}
			set
			{
				SetShortByIndex(0, value);
			}
		}

		public short Magenta
		{
			get
			{
				return GetShortByIndex(1);
			}
			set
			{
				SetShortByIndex(1, value);
			}
		}

		public short Yellow
		{
			get
			{
				return GetShortByIndex(2);
			}
			set
			{
				SetShortByIndex(2, value);
			}
		}

		public short Black
		{
			get
			{
				return GetShortByIndex(3);
			}
			set
			{
				SetShortByIndex(3, value);
			}
		}

		/// <summary>
		/// The raw data is handed unchanged to MixerChannel.
		/// </summary>
		public CmykMixerChannel(byte[] data)
			: base(data)
		{
		}
	}
}
