#if MOBILE

#if AVALONIA
using Avalonia.Media;
using FontStretch = SelneNo.FontStretch;
#else
using Android.Graphics;
using Android.Graphics.Fonts;
#endif

#else
#endif


using Newtonsoft.Json;

#if MOBILE
using FontDescriptor = System.String;
#endif

namespace SelneNo.ImageOptions
{
	[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
	public class WebPOptions : ImageOptionsBase, IRawDataSettings
	{
		private int loopCount;
		private bool lossless;
		private float quality;
		private uint animBackgroundColor;

		private byte[] iccProfileBuffer;

		/// <summary>
		/// Gets or sets a value indicating whether [lossless].
		/// </summary>
		[JsonProperty]
		public bool Lossless
		{
			get
			{
				return this.lossless;
			}
			set
			{
				this.lossless = value;
			}
		}

		/// <summary>
		/// Get/Set quality factor that brings trade-off between file size and the compressed 
		/// image quality (expressed between 0 to 100).
		/// Only applicable for Lossy images. Use Lossless property if you want to save image as lossless.
		/// </summary>
		[JsonProperty]
		public float Quality
		{
			get
			{
				return this.quality;
			}
			set
			{
				this.quality = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of times the animation must be played. 
		/// Value ranges from 0 to 65535.
		/// If value is 0, the animation is played infinitely.
		/// </summary>
		/// <value>
		/// The count of the loop.
		/// </value>
		[JsonProperty]
		public int LoopCount
		{
			get
			{
				return this.loopCount;
			}

			set
			{
				this.loopCount = GeometryHelper3.Clamp(value, 0, (int)ushort.MaxValue);
			}
		}

		/// <summary>
		/// Gets or sets the anim background color.
		/// </summary>
		/// <value>
		/// The color of the anim background.
		/// </value>
		[JsonProperty]
		public uint AnimBackgroundColor
		{
			get
			{
				return this.animBackgroundColor;
			}
			set
			{
				this.animBackgroundColor = value;
			}
		}
		
		/// <summary>
		/// Gets the length of the ICC profile buffer.
		/// </summary>
		internal int GetIccProfileLength()
		{
			byte[] iccpBytes = IccProfileBuffer;
			return iccpBytes == null ? 0 : iccpBytes.Length;
		}

		/// <summary>
		/// Gets or sets the ICCP buffer.
		/// </summary>
		/// <value>
		/// The ICCP buffer.
		/// </value>
		[JsonProperty]
		internal byte[] IccProfileBuffer
		{
			get
			{
				return this.iccProfileBuffer;
			}

			set
			{
				this.iccProfileBuffer = value;
			}
		}

		/// <summary>
		/// Writes these settings to the image info.
		/// </summary>
		/// <param name="info">The image info.</param>
		internal void WriteSettings(WebpImageInfo info)
		{
			WebPOptions options = this;
			info.SetLoopCount((short)options.LoopCount);
			info.SetAnimBackgroundColor((int)options.AnimBackgroundColor);
			info.SetIccProfileBuffer(options.IccProfileBuffer);
			info.SetLossless(options.Lossless);
			info.SetQuality(options.Quality);
			MetadataHelper.CopyMetadata(this, info);
		}
	}
}
