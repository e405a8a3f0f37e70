[MarkedCode]
internal sealed partial class CmykAdjustment : PsdProcessorBase
	{
		/// <summary>
		/// Builds the four channel wrappers right after the base constructor so the channel getters
		/// can index the dictionary.
		/// </summary>
		internal CmykAdjustment(ImageSource a, ColorItem[] b) : base(a, b)
		{
			this.InitializeChannels();
		}

		public ColorChannel GetCyanChannel()
		{
			ColorChannel a = this.channels[ChannelKind.Cyan];
			return a;
		}

		public ColorChannel GetMagentaChannel()
		{
			ColorChannel a = this.channels[ChannelKind.Magenta];
			return a;
		}

		public ColorChannel GetYellowChannel()
		{
			ColorChannel a = this.channels[ChannelKind.Yellow];
			return a;
		}

		public ColorChannel GetBlackChannel()
		{
			ColorChannel a = this.channels[ChannelKind.Black];
			return a;
		}

		/// <summary>
		/// Only indices 0 to 3 are accepted, each cast straight to ChannelKind; any other index
		/// throws ColorModeException.
		/// </summary>
		public sealed override ChannelBase GetChannel(int a)
		{
			bool b = a >= 4 || a < 0;
			if (b)
			{
				throw new ColorModeException(StringTable.GetString(-933795845));
			}
			ChannelBase c = this.channels[(ChannelKind)a];
			return c;
		}

		/// <summary>
		/// For each pixel read into b, converts it to CMYK, mixes each output channel as a weighted
		/// sum of the four inputs plus a constant, clamps the result to 0..100 and writes it back
		/// into b in place.
		/// </summary>
		internal sealed override ProcessResult<int[], ZenviNor.Rectangle> ConvertPixels(ZenviNor.Rectangle a, int[] b, ZenviNor.Point c, ZenviNor.Point d)
		{
			this.SetRight(d.X);
			this.SetLeft(c.X);
			this.SetTop(c.Y);
			this.SetBottom(d.Y);
			this.ReadPixels(a, b);
			for (int g = 0; g < b.Length; g++)
			{
				byte red, green, blue, alpha;
				CmykConverter.SplitArgb(b[g], out red, out green, out blue, out alpha);
				double cyan, magenta, yellow, black;
				CmykConverter.RgbToCmyk(red, green, blue, out cyan, out magenta, out yellow, out black);
				double[] mixed = new double[4];
				for (int i = 0; i < this.channels.Count; i++)
				{
					ColorChannel channel = this.channels[(ChannelKind)i];
					// e.g. a cyan weight of 100 with all other weights 0 returns cyan unchanged; a
					// constant of 10 adds 10 points, because the constant is multiplied by 100 and
					// then by 0.01.
					double value = 0.01 * ((double)(channel.GetConstant() * 100) + (double)channel.GetCyan() * cyan + (double)channel.GetMagenta() * magenta + (double)channel.GetYellow() * yellow + (double)channel.GetBlack() * black);
					mixed[i] = System.Math.Min(100.0, System.Math.Max(0.0, value));
				}

				// When enabled, only the mixed black value is used and the pixel becomes opaque
				// gray; e.g. black 40 gives (1-0.4)*255 = 153.
				if (this.IsEnabled())
				{
					byte gray = System.Convert.ToByte((1.0 - mixed[3] / 100.0) * 255.0);
					b[g] = CmykConverter.ToArgb(gray, gray, gray, 255);
				}
				else
				{
					CmykConverter.CmykToRgb(mixed[0], mixed[1], mixed[2], mixed[3], out red, out green, out blue);
					b[g] = CmykConverter.ToArgb(red, green, blue, alpha);
				}
			}
			var u = new ProcessResult<int[], ZenviNor.Rectangle>(b, a);
			return u;
		}

		/// <summary>
		/// Each ColorChannel wraps the converter data at its index and reports edits through
		/// OnChannelChanged.
		/// </summary>
		private void InitializeChannels()
		{
			this.channels = new System.Collections.Generic.Dictionary<ChannelKind, ColorChannel>();
			for (int a = 0; a < 4; a++)
			{
				ChannelKind b = (ChannelKind)a;
				ColorChannel c = new ColorChannel(this.GetColorConverter().GetChannelData(a));
				this.channels.Add(b, c);
				c.AddChangedHandler(new System.EventHandler<ChannelChangedEventArgs>(this.OnChannelChanged));
			}
		}

		/// <summary>
		/// Copies the changed channel's data into the converter. When enabled, the same data is
		/// also pushed to every other channel and to its converter slot, so all four channels stay
		/// identical.
		/// </summary>
		private void OnChannelChanged(object a, System.EventArgs b)
		{
			byte[] c = null;
			foreach (System.Collections.Generic.KeyValuePair<ChannelKind, ColorChannel> pair in this.channels)
			{
				bool d = (object)pair.Value == a;
				if (d)
				{
					c = this.channels[pair.Key].GetData();
					this.GetColorConverter().SetChannelData((int)pair.Key, c);
					break;
				}
			}
			bool g = this.IsEnabled();
			if (g)
			{
				foreach (System.Collections.Generic.KeyValuePair<ChannelKind, ColorChannel> pair2 in this.channels)
				{
					bool h = (object)pair2.Value != a;
					if (h)
					{
						pair2.Value.SetData(c);
						this.GetColorConverter().SetChannelData((int)pair2.Key, c);
					}
				}
			}
		}
}
