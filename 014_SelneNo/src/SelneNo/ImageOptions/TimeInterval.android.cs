#if MOBILE
using Android.Content.Res;
#if AVALONIA
using Avalonia.Media;
using FontStretch = SelneNo.FontStretch;
#else
using Android.Graphics;
using Android.Graphics.Fonts;
#endif
#else
#endif

namespace SelneNo.ImageOptions
{
	public class TimeInterval
	{
		public TimeInterval(uint from, uint to)
		{
			From = from;
			To = to;
		}
		public uint From { get; set; }
		public uint To { get; set; }
	}
}
