/*
 * Wraps a presentation opened with Aspose.Slides, exposes its slides, master, layout, notes-master
 * and handout-master slides as watermarkable wrappers, and sends each watermark request to the
 * right ones. The constructor rewinds the source, maps the load format to a save format, and opens
 * the presentation, turning a wrong password into the library's own exception. It then builds the
 * slide wrappers and fills an image cache keyed by Aspose image objects. ApplyWatermark(Watermark,
 * WatermarkOptions) picks its targets from the runtime type of the options and scans when no slide
 * option type matches. Saving writes in the format recorded at load time, and Dispose releases the
 * Aspose presentation.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Presentation;
using GalnoRas.Watermark.Watermarks;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Presentation
{
	/// <summary>
	/// Represents presentation file content.
	/// </summary>
	[ComVisible(false)]
	public class PresentationContent : Content, IEncryptable
	{
		/// <summary>
		/// The registry passed to the base class and to every slide wrapper; the three-argument
		/// ApplyWatermark adds watermarks through it at the level of the whole presentation.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly WatermarkStrategyRegistry<ContentPart2> watermarker;

		/// <summary>
		/// Keyed by Aspose image instance. The constructor fills it for every image already in the
		/// presentation, and GetOrAddImage extends it, so repeated lookups of one image return the
		/// same wrapper.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IDictionary<Aspose.Slides.IPPImage, PresentationWatermarkableImage> cachedWatermarkableImages;

		/// <summary>
		/// Derived from the load format in the constructor; returned by GetFileType and reported in
		/// the document info.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FileType fileType;

		/// <summary>
		/// Taken from the presentation info at load time and readonly, so Encrypt and Decrypt do
		/// not change what GetDocumentInfo reports.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool isEncrypted;

		/// <summary>
		/// An Aspose SaveFormat stored as int and cast back in SaveAs, so saving reuses the format
		/// the file was loaded in.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly int documentFormat;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationSlideCollection slides;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationMasterSlideCollection masterSlides;

		/// <summary>
		/// Stays null when the source format is Ppt, because the constructor builds layout wrappers
		/// only for other formats.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationLayoutSlideCollection layoutSlides;

		/// <summary>
		/// Null when the presentation has no master notes slide.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationMasterNotesSlide masterNotesSlide;

		/// <summary>
		/// Null when the presentation has no master handout slide.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PresentationMasterHandoutSlide masterHandoutSlide;

		/// <summary>
		/// The opened presentation is owned by this object and disposed in Dispose(true).
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Aspose.Slides.Presentation presentationFile;
		/// <summary>
		/// Gets the slide width.
		/// </summary>
		public double SlideWidth => GetPresentation().SlideSize.Size.Width;
		/// <summary>
		/// Gets the slide height.
		/// </summary>
		public double SlideHeight => GetPresentation().SlideSize.Size.Height;
		/// <summary>
		/// Gets notes slide width.
		/// </summary>
		public double NotesSlideWidth => GetPresentation().NotesSize.Size.Width;
		/// <summary>
		/// Gets notes slide height.
		/// </summary>
		public double NotesSlideHeight => GetPresentation().NotesSize.Size.Height;
		/// <summary>
		/// Gets presentation slides collection.
		/// </summary>
		public PresentationSlideCollection Slides => slides;

		private void SetSlides(PresentationSlideCollection value)
		{
			slides = value;
		}

		/// <summary>
		/// Gets presentation master slides collection.
		/// </summary>
		public PresentationMasterSlideCollection MasterSlides => masterSlides;

		private void SetMasterSlides(PresentationMasterSlideCollection value)
		{
			masterSlides = value;
		}

		/// <summary>
		/// Gets presentation layout slides collection.
		/// </summary>
		public PresentationLayoutSlideCollection LayoutSlides => layoutSlides;

		private void SetLayoutSlides(PresentationLayoutSlideCollection value)
		{
			layoutSlides = value;
		}

		/// <summary>
		/// Gets master notes slide.
		/// </summary>
		public PresentationMasterNotesSlide MasterNotesSlide => masterNotesSlide;

		private void SetMasterNotesSlide(PresentationMasterNotesSlide value)
		{
			masterNotesSlide = value;
		}

		/// <summary>
		/// Gets master handout slide.
		/// </summary>
		public PresentationMasterHandoutSlide MasterHandoutSlide => masterHandoutSlide;

		private void SetMasterHandoutSlide(PresentationMasterHandoutSlide value)
		{
			masterHandoutSlide = value;
		}

		internal Aspose.Slides.Presentation GetPresentation()
		{
			return presentationFile;
		}

		private void SetPresentation(Aspose.Slides.Presentation value)
		{
			presentationFile = value;
		}

		/// <summary>
		/// The order of steps matters. The source is rewound before loading so the presentation is
		/// read from its first byte. The save format is derived before loading, so an unsupported load
		/// format fails construction before the presentation is opened or any slide wrappers are built.
		/// </summary>
		internal PresentationContent(StreamSlice source, WatermarkStrategyRegistry<ContentPart2> watermarker, PresentationLoadOptions loadOptions, Aspose.Slides.IPresentationInfo presentationInfo, WatermarkerSettings settings)
			: base(source, watermarker, loadOptions, settings)
		{
			this.watermarker = watermarker;
			GetSource().SeekToStart();
			documentFormat = (int)ToSaveFormat(presentationInfo.LoadFormat);
			SetPresentation(LoadPresentation(loadOptions, presentationInfo));
			fileType = PresentationWatermarkLoader.ToFileType(presentationInfo.LoadFormat);
			isEncrypted = presentationInfo.IsEncrypted;
			// Every wrapper receives this content and the same watermarker registry.
			SetMasterSlides(new PresentationMasterSlideCollection(this, GetPresentation().Masters, watermarker));
			// The constructor skips the layout collection for Ppt sources, so LayoutSlides is null
			// for them.
			if (GetPresentation().SourceFormat != Aspose.Slides.SourceFormat.Ppt)
			{
				SetLayoutSlides(new PresentationLayoutSlideCollection(this, GetPresentation().LayoutSlides, watermarker));
			}
			SetSlides(new PresentationSlideCollection(this, GetPresentation().Slides, watermarker));
			// Only the regular slides become the child parts of this content; master, layout and
			// notes-master wrappers are reachable only through their own properties.
			SetChildren((IReadableList<ContentPart>)Slides);
			Aspose.Slides.IMasterNotesSlide masterNotesSlide = GetPresentation().MasterNotesSlideManager.MasterNotesSlide;
			if (masterNotesSlide != null)
			{
				SetMasterNotesSlide(new PresentationMasterNotesSlide(this, watermarker, masterNotesSlide));
			}
			Aspose.Slides.IMasterHandoutSlide masterHandoutSlide = GetPresentation().MasterHandoutSlideManager.MasterHandoutSlide;
			if (masterHandoutSlide != null)
			{
				SetMasterHandoutSlide(new PresentationMasterHandoutSlide(this, watermarker, masterHandoutSlide));
			}
			// The capacity is the image count, and each image gets its wrapper up front.
			cachedWatermarkableImages = new Dictionary<Aspose.Slides.IPPImage, PresentationWatermarkableImage>(GetPresentation().Images.Count);
			foreach (Aspose.Slides.IPPImage image in GetPresentation().Images)
			{
				cachedWatermarkableImages[image] = new PresentationWatermarkableImage(this, image);
			}
		}

		/// <summary>
		/// HyperlinkHelper turns the shape settings and optional effects into a settings
		/// collection, which the registry then applies to this content as a whole. OnPrepare calls
		/// this with null effects.
		/// </summary>
		internal void ApplyWatermark(Watermark watermark, PresentationShapeSettings settings, IPresentationWatermarkEffects effectsSettings)
		{
			SettingsCollection settingsCollection = HyperlinkHelper.BuildShapeEffects(watermark, settings, effectsSettings, this);
			watermarker.AddWatermark(this, watermark, settingsCollection);
		}

		/// <summary>
		/// Encrypt presentation file with a specified password.
		/// </summary>
		/// <param name="password">Password.</param>
		public void Encrypt(string password)
		{
			// A null or empty password is rejected before Aspose is asked to encrypt.
			ArgumentGuard2.RequireNotNullOrEmpty("password", password);
			GetPresentation().ProtectionManager.Encrypt(password);
		}

		/// <summary>
		/// Removes presentation file encryption.
		/// </summary>
		public void Decrypt()
		{
			GetPresentation().ProtectionManager.RemoveEncryption();
		}

		internal void SetWriteProtectionPassword(string password)
		{
			ArgumentGuard2.RequireNotNullOrEmpty("password", password);
			// The password is checked the same way as in Encrypt before write protection is set.
			GetPresentation().ProtectionManager.SetWriteProtection(password);
		}

		internal void RemoveWriteProtection()
		{
			GetPresentation().ProtectionManager.RemoveWriteProtection();
		}

		/// <summary>
		/// Returns a wrapper only for an image that is part of this presentation's Images; the
		/// check compares references, and an image from elsewhere yields null. A cached image
		/// returns its existing wrapper, and an uncached one gets a new wrapper that is stored for
		/// later calls.
		/// </summary>
		internal PresentationWatermarkableImage GetOrAddImage(Aspose.Slides.IPPImage image)
		{
			foreach (Aspose.Slides.IPPImage image2 in GetPresentation().Images)
			{
				if (image2 == image)
				{
					if (cachedWatermarkableImages.ContainsKey(image))
					{
						return cachedWatermarkableImages[image];
					}
					PresentationWatermarkableImage presentationWatermarkableImage = new PresentationWatermarkableImage(this, image);
					cachedWatermarkableImages.Add(image, presentationWatermarkableImage);
					return presentationWatermarkableImage;
				}
			}
			return null;
		}

		internal Aspose.Slides.IPPImage AddImage(byte[] bytes)
		{
			// Returns the raw Aspose image; callers needing a wrapper pass it to GetOrAddImage,
			// which builds and caches one.
			return GetPresentation().Images.AddImage(bytes);
		}

		internal override void SaveAs(string filePath)
		{
			// Delegates with default options; the overload it calls takes the format from
			// documentFormat.
			SaveAs(filePath, new PresentationSaveOptions());
		}

		internal override void SaveAs(string filePath, SaveOptions saveOptions)
		{
			// saveOptions is not read. The format comes from documentFormat, so a file loaded as
			// Ppsx is written as Ppsx.
			GetPresentation().Save(filePath, (Aspose.Slides.Export.SaveFormat)documentFormat);
		}

		internal override void SaveAs(Stream stream)
		{
			SaveAs(stream, new PresentationSaveOptions());
		}

		internal override void SaveAs(Stream stream, SaveOptions saveOptions)
		{
			// Only the stream overload checks its argument for null before saving.
			ArgumentGuard2.RequireNotNull("stream", stream);
			GetPresentation().Save(stream, (Aspose.Slides.Export.SaveFormat)documentFormat);
		}

		internal override IDocumentInfo GetDocumentInfo()
		{
			// Page numbers are 1-based. With three slides the list holds pages 1, 2 and 3, each
			// with that slide's own width and height. The size reported is the length of the
			// source.
			IList<PageInfo> list = new List<PageInfo>(Slides.Count);
			for (int i = 0; i < Slides.Count; i++)
			{
				list.Add(new PageInfo(i + 1, Slides[i].GetSlideWidth(), Slides[i].GetSlideHeight()));
			}
			return new DocumentInfo3(fileType, isEncrypted, Slides.Count, GetSource().GetLength(), list);
		}

		internal override FileType GetFileType()
		{
			return fileType;
		}

		internal override void OnPrepare()
		{
			// The evaluation watermark is locked and has no effects.
			ApplyWatermark(EvaluationLimits.CreateEvaluationWatermark(), new PresentationShapeSettings
			{
				IsLocked = true
			}, null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The Aspose presentation is released only on explicit disposal, before the base
				// class runs its own disposal.
				GetPresentation().Dispose();
			}
			base.Dispose(disposing);
		}

		internal override void ApplyWatermark(Watermark watermark, WatermarkOptions options)
		{
			TextWatermark textWatermark = watermark as TextWatermark;
			// A text watermark whose font names a folder path not yet registered with Aspose has
			// that folder added. Aspose receives all current folders together with the new one.
			if (textWatermark != null && !string.IsNullOrWhiteSpace(textWatermark.Font.FolderPath))
			{
				string[] fontFolders = Aspose.Slides.FontsLoader.GetFontFolders();
				if (!fontFolders.Contains(textWatermark.Font.FolderPath))
				{
					List<string> list = new List<string>(fontFolders)
					{
						textWatermark.Font.FolderPath
					};
					Aspose.Slides.FontsLoader.LoadExternalFonts(list.ToArray());
				}
			}
			// The option types are tested in a fixed order and the first match handles the request
			// and returns.
			PresentationWatermarkSlideOptions presentationWatermarkSlideOptions = options as PresentationWatermarkSlideOptions;
			if (presentationWatermarkSlideOptions != null)
			{
				AddWatermarkToSlides(watermark, presentationWatermarkSlideOptions);
				return;
			}
			PresentationWatermarkLayoutSlideOptions presentationWatermarkLayoutSlideOptions = options as PresentationWatermarkLayoutSlideOptions;
			if (presentationWatermarkLayoutSlideOptions != null)
			{
				AddWatermarkToSlides(watermark, presentationWatermarkLayoutSlideOptions);
				return;
			}
			PresentationWatermarkMasterHandoutSlideOptions presentationWatermarkMasterHandoutSlideOptions = options as PresentationWatermarkMasterHandoutSlideOptions;
			if (presentationWatermarkMasterHandoutSlideOptions != null)
			{
				// The null-conditional makes this a no-op when the presentation has no master
				// handout slide.
				MasterHandoutSlide?.AddWatermark(watermark, presentationWatermarkMasterHandoutSlideOptions);
				return;
			}
			PresentationWatermarkMasterNotesSlideOptions presentationWatermarkMasterNotesSlideOptions = options as PresentationWatermarkMasterNotesSlideOptions;
			if (presentationWatermarkMasterNotesSlideOptions != null)
			{
				// The null-conditional makes this a no-op when the presentation has no master
				// notes slide.
				MasterNotesSlide?.AddWatermark(watermark, presentationWatermarkMasterNotesSlideOptions);
				return;
			}
			PresentationWatermarkMasterSlideOptions presentationWatermarkMasterSlideOptions = options as PresentationWatermarkMasterSlideOptions;
			if (presentationWatermarkMasterSlideOptions != null)
			{
				AddWatermarkToSlides(watermark, presentationWatermarkMasterSlideOptions);
				return;
			}
			PresentationWatermarkNoteSlideOptions presentationWatermarkNoteSlideOptions = options as PresentationWatermarkNoteSlideOptions;
			if (presentationWatermarkNoteSlideOptions != null)
			{
				AddWatermarkToSlides(watermark, presentationWatermarkNoteSlideOptions);
			}
			else
			{
				// Options of none of the slide types lead to a scan for existing watermarks
				// instead.
				ScanWatermark(watermark);
			}
		}

		internal override void GeneratePreview(PreviewOptions options)
		{
			// The renderer reads pages straight from the Aspose presentation, not from the
			// wrappers.
			new SlidePreviewRenderer(options, GetPresentation()).RenderPages();
		}

		private void AddWatermarkToSlides(Watermark watermark, PresentationWatermarkNoteSlideOptions pageOptions)
		{
			// An index of -1 tells the selector to use the watermark's PagesSetup; any other index
			// is passed on as the requested slide. The selected numbers are compared with
			// zero-based loop indices, and the notes slide of each chosen slide receives the
			// watermark.
			bool isWatermarkApplySelectedPages = pageOptions.SlideIndex == -1;
			int count = Slides.Count;
			List<int> validPageNumbers = PageSelector2.SelectPagesFromNullable(isWatermarkApplySelectedPages, watermark.PagesSetup, count, pageOptions.SlideIndex);
			for (int i = 0; i < count; i++)
			{
				PresentationSlide presentationSlide = Slides[i];
				if (validPageNumbers.Contains(i))
				{
					presentationSlide.NotesSlide.AddWatermark(watermark, pageOptions);
				}
			}
		}

		private void AddWatermarkToSlides(Watermark watermark, PresentationWatermarkMasterSlideOptions pageOptions)
		{
			// The same selection as for slides, counted over MasterSlides and driven by
			// MasterSlideIndex.
			bool isWatermarkApplySelectedPages = pageOptions.MasterSlideIndex == -1;
			int count = MasterSlides.Count;
			List<int> validPageNumbers = PageSelector2.SelectPagesFromNullable(isWatermarkApplySelectedPages, watermark.PagesSetup, count, pageOptions.MasterSlideIndex);
			for (int i = 0; i < count; i++)
			{
				PresentationMasterSlide presentationMasterSlide = MasterSlides[i];
				if (validPageNumbers.Contains(i))
				{
					presentationMasterSlide.AddWatermark(watermark, pageOptions);
				}
			}
		}

		private void AddWatermarkToSlides(Watermark watermark, PresentationWatermarkLayoutSlideOptions pageOptions)
		{
			// The same selection over LayoutSlides, driven by LayoutSlideIndex.
			bool isWatermarkApplySelectedPages = pageOptions.LayoutSlideIndex == -1;
			int count = LayoutSlides.Count;
			List<int> validPageNumbers = PageSelector2.SelectPagesFromNullable(isWatermarkApplySelectedPages, watermark.PagesSetup, count, pageOptions.LayoutSlideIndex);
			for (int i = 0; i < count; i++)
			{
				PresentationLayoutSlide presentationLayoutSlide = LayoutSlides[i];
				if (validPageNumbers.Contains(i))
				{
					presentationLayoutSlide.AddWatermark(watermark, pageOptions);
				}
			}
		}

		private void AddWatermarkToSlides(Watermark watermark, PresentationWatermarkSlideOptions pageOptions)
		{
			// The same selection over the regular slides; the watermark goes on each chosen slide
			// itself, not on its notes slide.
			bool isWatermarkApplySelectedPages = pageOptions.SlideIndex == -1;
			int count = Slides.Count;
			List<int> validPageNumbers = PageSelector2.SelectPagesFromNullable(isWatermarkApplySelectedPages, watermark.PagesSetup, count, pageOptions.SlideIndex);
			for (int i = 0; i < count; i++)
			{
				PresentationSlide presentationSlide = Slides[i];
				if (validPageNumbers.Contains(i))
				{
					presentationSlide.AddWatermark(watermark, pageOptions);
				}
			}
		}

		private Aspose.Slides.Export.SaveFormat ToSaveFormat(Aspose.Slides.LoadFormat loadFormat)
		{
			// Each of the nine supported load formats maps to the save format of the same name.
			switch (loadFormat)
			{
			case Aspose.Slides.LoadFormat.Ppt:
				return Aspose.Slides.Export.SaveFormat.Ppt;
			case Aspose.Slides.LoadFormat.Pps:
				return Aspose.Slides.Export.SaveFormat.Pps;
			case Aspose.Slides.LoadFormat.Pptx:
				return Aspose.Slides.Export.SaveFormat.Pptx;
			case Aspose.Slides.LoadFormat.Ppsx:
				return Aspose.Slides.Export.SaveFormat.Ppsx;
			case Aspose.Slides.LoadFormat.Odp:
				return Aspose.Slides.Export.SaveFormat.Odp;
			case Aspose.Slides.LoadFormat.Potx:
				return Aspose.Slides.Export.SaveFormat.Potx;
			case Aspose.Slides.LoadFormat.Pptm:
				return Aspose.Slides.Export.SaveFormat.Pptm;
			case Aspose.Slides.LoadFormat.Ppsm:
				return Aspose.Slides.Export.SaveFormat.Ppsm;
			case Aspose.Slides.LoadFormat.Potm:
				return Aspose.Slides.Export.SaveFormat.Potm;
			default:
				{
					// Any other load format is logged and then thrown as
					// UnsupportedFileTypeException, which stops construction.
					UnsupportedFileTypeException ex = new UnsupportedFileTypeException();
					GetSettings2().LogError(ex, "{0} is not supported for now.", new object[] { loadFormat });
					throw ex;
				}
			}
		}

		private Aspose.Slides.Presentation LoadPresentation(PresentationLoadOptions loadOptions, Aspose.Slides.IPresentationInfo presentationInfo)
		{
			Aspose.Slides.LoadOptions loadOptions2 = new Aspose.Slides.LoadOptions(presentationInfo.LoadFormat);
			// The password from the load options is used only when the presentation info reports
			// encryption.
			if (presentationInfo.IsEncrypted)
			{
				loadOptions2.Password = loadOptions.Password;
			}
			try
			{
				// Reads from the base stream of the source, which the constructor rewound first.
				return PresentationLoader6.OpenPresentationFromStreamWithOptions(GetSource().GetBaseStream(), loadOptions2);
			}
			catch (Aspose.Slides.InvalidPasswordException ex)
			{
				// The Aspose password error is replaced by the library's own exception, and the
				// Aspose message is logged.
				GalnoRas.Watermark.Exceptions.InvalidPasswordException ex2 = new GalnoRas.Watermark.Exceptions.InvalidPasswordException();
				GetSettings().LogError(ex2, ex.Message, Array.Empty<object>());
				throw ex2;
			}
		}
	}
}
