/*
 * Builds PDF stamps from watermark settings and caches one stamp per watermark in each instance so
 * it can be reused. ApplyStampSettings copies the watermark's settings and the margins onto a
 * stamp. AddStamp2 stores the stamp together with the watermark's GetAppearance result at that
 * moment. FindStamp returns the cached stamp only while the requested id and the stored appearance
 * still match.
 */
using System.Collections.Generic;
using DraneZo;
using GalnoRas.Watermark;

internal abstract partial class WatermarkStampMapper
{
	protected static void ApplyStampSettings(Stamp pdfStamp, global::GalnoRas.Watermark.Watermark watermark, IntValueHolder2 appearance, WatermarkBase2 margins)
	{
		pdfStamp.Opacity = watermark.Opacity;
		pdfStamp.Background = watermark.IsBackground;
		// The sign is flipped, so a watermark angle of 30 becomes -30 on the stamp.
		pdfStamp.RotateAngle = -watermark.RotateAngle;
		pdfStamp.HorizontalAlignment = watermark.HorizontalAlignment;
		pdfStamp.VerticalAlignment = watermark.VerticalAlignment;
		pdfStamp.XIndent = watermark.X;
		pdfStamp.YIndent = watermark.Y;
		pdfStamp.LeftMargin = margins.GetLeftMargin();
		pdfStamp.RightMargin = margins.GetRightMargin();
		pdfStamp.TopMargin = margins.GetTopMargin();
		pdfStamp.BottomMargin = margins.GetBottomMargin();
		WatermarkStampMapper.AddAppearanceToPdfStamp(pdfStamp, appearance);
	}

	protected global::DraneZo.Stamp FindStamp(global::GalnoRas.Watermark.Watermark watermark, IntValueHolder2 appearance)
	{
		if (!this.watermarksCache.ContainsKey(watermark))
		{
			return null;
		}
		// If an appearance id is given, a cached stamp with a different id counts as a miss. With
		// null, the id is not checked.
		if (appearance != null && this.watermarksCache[watermark].GetPdfStamp().getStampId() != appearance.GetValue())
		{
			return null;
		}
		// Image watermarks skip the appearance comparison. Other kinds are a hit only while
		// IsSameAs holds against the stored appearance.
		if (watermark is global::GalnoRas.Watermark.Watermarks.ImageWatermark || watermark.IsSameAs(this.watermarksCache[watermark].GetAppearance()))
		{
			return this.watermarksCache[watermark].GetPdfStamp();
		}
		return null;
	}

	private static void AddAppearanceToPdfStamp(global::DraneZo.Stamp stamp, IntValueHolder2 appearance)
	{
		// A null appearance leaves the stamp's existing id unchanged.
		if (appearance != null)
		{
			stamp.setStampId(appearance.GetValue());
		}
	}

	protected void AddStamp2(global::GalnoRas.Watermark.Watermark watermark, global::DraneZo.Stamp pdfStamp)
	{
		WatermarkStampMapper.StampBinding value = new WatermarkStampMapper.StampBinding(pdfStamp, watermark.GetAppearance());
		// Indexer assignment replaces any earlier binding for the same watermark instead of
		// throwing.
		this.watermarksCache[watermark] = value;
	}

	private readonly Dictionary<global::GalnoRas.Watermark.Watermark, WatermarkStampMapper.StampBinding> watermarksCache = new Dictionary<global::GalnoRas.Watermark.Watermark, WatermarkStampMapper.StampBinding>();

	public sealed partial class StampBinding
	{
		private global::DraneZo.Stamp pdfStamp;

		private global::GalnoRas.Watermark.Watermark appearance;

        public StampBinding(Stamp stamp, global::GalnoRas.Watermark.Watermark watermark)
		{
			this.SetPdfStamp(stamp);
			this.SetAppearance(watermark);
		}
	}
}
