/*
 * Base for a presentation slide used as a watermark target. It wraps the slide object and the
 * owning presentation content and creates shape and chart collections over the slide's shapes on
 * first use. It builds an image fill format from the slide background and hands watermarks, with
 * their shape settings, to a strategy registry. Slide dimensions come from the presentation unless
 * a subclass overrides them.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Slides;

namespace GalnoRas.Watermark.Contents.Presentation
{
	[ComVisible(false)]
	public abstract class PresentationBaseSlide : ContentPart
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly WatermarkStrategyRegistry<ContentPart2> registry;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationShapeCollection shapes;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationChartCollection charts;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationImageFillFormat imageFillFormat;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IBaseSlide baseSlide;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationContent presentationContent;

		internal PresentationBaseSlide(PresentationContent content, WatermarkStrategyRegistry<ContentPart2> registry, IBaseSlide slide)
			: base(content, registry)
		{
			// Content and slide are stored before the fill format is built, because building it
			// reads both through the getters.
			SetPresentationContent(content);
			this.registry = registry;
			SetBaseSlide(slide);
			SetImageFillFormat(new PresentationSlideImageFillFormat(GetBaseSlide().Background, GetContent4()));
		}

		public PresentationShapeCollection Shapes
		{
			get
			{
				if (shapes == null)
				{
					// Created on first access and reused after that; Charts builds its own
					// collection over the same underlying shapes.
					shapes = new PresentationShapeCollection(GetBaseSlide().Shapes, this);
				}
				return shapes;
			}
		}

		public PresentationChartCollection Charts
		{
			get
			{
				if (charts == null)
				{
					charts = new PresentationChartCollection(GetBaseSlide().Shapes, this);
				}
				return charts;
			}
		}

		public PresentationImageFillFormat ImageFillFormat => imageFillFormat;

		private void SetImageFillFormat(PresentationImageFillFormat format)
		{
			imageFillFormat = format;
		}

		internal IBaseSlide GetBaseSlide()
		{
			return baseSlide;
		}

		private void SetBaseSlide(IBaseSlide slide)
		{
			baseSlide = slide;
		}

		internal PresentationContent GetContent4()
		{
			return presentationContent;
		}

		private void SetPresentationContent(PresentationContent content)
		{
			presentationContent = content;
		}

		/// <summary>
		/// Subclasses may override this; the default reads the presentation's slide size.
		/// </summary>
		internal virtual double GetSlideWidth()
		{
			return GetContent4().SlideWidth;
		}

		internal virtual double GetSlideHeight()
		{
			return GetContent4().SlideHeight;
		}

		/// <summary>
		/// Unlike AddWatermark, this discards the registry's result and takes the effects straight
		/// from the caller.
		/// </summary>
		internal void ApplyWatermark(Watermark watermark, PresentationShapeSettings shapeSettings, GalnoRas.Watermark.Options.Presentation.IPresentationWatermarkEffects watermarkEffects)
		{
			SettingsCollection settings = HyperlinkHelper.BuildShapeEffects(watermark, shapeSettings, watermarkEffects, GetContent());
			registry.AddWatermark(this, watermark, settings);
		}

		internal GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult AddWatermark(Watermark watermark, GalnoRas.Watermark.Options.Presentation.PresentationWatermarkBaseSlideOptions options)
		{
			// The options' lock, protection, name and alternative text are copied into shape
			// settings, which are combined with the options' effects before the registry adds the
			// watermark.
			PresentationShapeSettings val = new PresentationShapeSettings();
			val.IsLocked = options.IsLocked;
			val.ProtectWithUnreadableCharacters = options.ProtectWithUnreadableCharacters;
			val.Name = options.Name;
			val.AlternativeText = options.AlternativeText;
			SettingsCollection settings = HyperlinkHelper.BuildShapeEffects(watermark, val, options.Effects, GetContent());
			return registry.AddWatermark(this, watermark, settings);
		}
	}
}
