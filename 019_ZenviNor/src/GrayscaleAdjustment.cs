[MarkedCode]
internal sealed partial class GrayscaleAdjustment : ColorBalanceBase
	{
		/// <summary>
		/// Stores the resource blocks and then requires an AdjustmentSettings block among them;
		/// every accessor below reads or writes that block.
		/// </summary>
		internal GrayscaleAdjustment(ImageSource a, ColorItem[] b) : base(a, (ZenviNor.IColorPalette)null, b)
		{
			this.SetResourceBlocks(b);
			this.LoadSettings(b);
		}

		/// <summary>
		/// Like the other accessors, this forwards to the settings block found at construction,
		/// which a constructor that succeeds always leaves set.
		/// </summary>
		public int GetIntSetting1()
		{
			int a = this.settings.GetIntSetting1();
			return a;
		}

		public void SetIntSetting1(int a)
		{
			this.settings.SetIntSetting1(a);
		}

		public int GetIntSetting2()
		{
			int a = this.settings.GetIntSetting2();
			return a;
		}

		public void SetIntSetting2(int a)
		{
			this.settings.SetIntSetting2(a);
		}

		public int GetIntSetting3()
		{
			int a = this.settings.GetIntSetting3();
			return a;
		}

		public void SetIntSetting3(int a)
		{
			this.settings.SetIntSetting3(a);
		}

		public int GetIntSetting4()
		{
			int a = this.settings.GetIntSetting4();
			return a;
		}

		public void SetIntSetting4(int a)
		{
			this.settings.SetIntSetting4(a);
		}

		public int GetIntSetting5()
		{
			int a = this.settings.GetIntSetting5();
			return a;
		}

		public void SetIntSetting5(int a)
		{
			this.settings.SetIntSetting5(a);
		}

		public int GetIntSetting6()
		{
			int a = this.settings.GetIntSetting6();
			return a;
		}

		public void SetIntSetting6(int a)
		{
			this.settings.SetIntSetting6(a);
		}

		public bool GetFlagSetting()
		{
			bool a = this.settings.GetFlagSetting();
			return a;
		}

		public void SetFlagSetting(bool a)
		{
			this.settings.SetFlagSetting(a);
		}

		public int GetIntSetting7()
		{
			int a = this.settings.GetIntSetting7();
			return a;
		}

		public void SetIntSetting7(int a)
		{
			this.settings.SetIntSetting7(a);
		}

		public int GetIntSetting8()
		{
			int a = this.settings.GetIntSetting8();
			return a;
		}

		public void SetIntSetting8(int a)
		{
			this.settings.SetIntSetting8(a);
		}

		public string GetTextSetting()
		{
			string a = this.settings.GetTextSetting();
			return a;
		}

		public void SetTextSetting(string a)
		{
			this.settings.SetTextSetting(a);
		}

		public double GetDoubleSetting1()
		{
			double a = this.settings.GetDoubleSetting1();
			return a;
		}

		public void SetDoubleSetting1(double a)
		{
			this.settings.SetDoubleSetting1(a);
		}

		public double GetDoubleSetting2()
		{
			double a = this.settings.GetDoubleSetting2();
			return a;
		}

		public void SetDoubleSetting2(double a)
		{
			this.settings.SetDoubleSetting2(a);
		}

		public double GetDoubleSetting3()
		{
			double a = this.settings.GetDoubleSetting3();
			return a;
		}

		public void SetDoubleSetting3(double a)
		{
			this.settings.SetDoubleSetting3(a);
		}

		/// <summary>
		/// Replaces each ARGB pixel in place with a gray made from weights 0.2126, 0.7152 and
		/// 0.0722 for red, green and blue, keeping alpha. The cast truncates, e.g. pure red 255
		/// gives 54.213, stored as 54. The weights sum to 1, so the result never exceeds 255.
		/// </summary>
		internal static void ApplyGrayscale(int[] a)
		{
			for (int b = 0; b < a.Length; b++)
			{
				byte g, h, i, k;
				CmykConverter.SplitArgb(a[b], out g, out h, out i, out k);
				byte c = (byte)(0.2126 * (double)g + 0.7152 * (double)h + 0.0722 * (double)i);
				a[b] = CmykConverter.ToArgb(c, c, c, k);
			}
		}

		/// <summary>
		/// Pixels are read from a rectangle at (0,0) with the size of a, while the result still
		/// carries a itself.
		/// </summary>
		internal sealed override ProcessResult<int[], ZenviNor.Rectangle> ConvertPixels(ZenviNor.Rectangle a, int[] b, ZenviNor.Point c, ZenviNor.Point d)
		{
			this.SetRight(d.X);
			this.SetLeft(c.X);
			this.SetTop(c.Y);
			this.SetBottom(d.Y);
			this.ReadPixels(new ZenviNor.Rectangle(0, 0, a.Width, a.Height), b);
			GrayscaleAdjustment.ApplyGrayscale(b);
			var g = new ProcessResult<int[], ZenviNor.Rectangle>(b, a);
			return g;
		}

		/// <summary>
		/// Keeps the last AdjustmentSettings among the items, so later blocks override earlier
		/// ones. If there is none, the instance disposes itself and then throws ColorModeException.
		/// </summary>
		private void LoadSettings(ColorItem[] a)
		{
			foreach (ColorItem d in a)
			{
				AdjustmentSettings found = d as AdjustmentSettings;
				if (found != null)
				{
					this.settings = found;
				}
			}
			bool h = this.settings == null;
			if (h)
			{
				this.Dispose();
				throw new ColorModeException(StringTable.GetString(-933797874));
			}
		}
}
