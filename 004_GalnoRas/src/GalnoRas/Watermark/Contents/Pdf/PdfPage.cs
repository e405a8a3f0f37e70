using System.IO;
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Devices;
using GalnoRas.Watermark;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a PDF page.
	/// </summary>
	[ComVisible(false)]
	public class PdfPage : ContentPart
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly PdfContent content;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly WatermarkStrategyRegistry<WatermarkAction> strategyRegistry;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfArtifactCollection artifacts;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfXObjectCollection xObjects;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfAnnotationCollection annotations;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DraneZo.Page asposePage;

		/// <summary>
		/// Constructs a PDF page.
		/// </summary>
		/// <param name="content">The content the page belongs.</param>
		/// <param name="service">A service for added watermarks.</param>
		/// <param name="page">DraneZo.</param>
		internal PdfPage(PdfContent content, WatermarkStrategyRegistry<WatermarkAction> service, DraneZo.Page page) : base(content, service)
		{
			this.SetAsposePage(page);
			this.content = content;
			this.strategyRegistry = service;
		}

		#region ContentPart

		/// <summary>
		/// The index of the page owner in the source document.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal override int? GetPageLimit()
		{
			// The Aspose page number is 1-based and changes if earlier pages are deleted or
			// inserted.
			return GetAsposePage().Number;
		}

		#endregion ContentPart

		/// <summary>
		/// Gets the width of the page.
		/// </summary>
		public double Width
		{
			get
			{
				return GetPageRectangle().Width;
			}
		}
		/// <summary>
		/// Gets the height of the page.
		/// </summary>
		public double Height
		{
			get
			{
				return GetPageRectangle().Height;
			}
		}
		/// <summary>
		/// Gets a page artifact collection.
		/// </summary>
		public PdfArtifactCollection Artifacts
		{
			get
			{
				// Built on first use and then reused, so every caller sees the same collection
				// instance.
				if ((artifacts == (null)))
				{
					artifacts = new PdfArtifactCollection(this);
				}
				return artifacts;
			}
		}
		/// <summary>
		/// Gets a page XObject collection.
		/// </summary>
		public PdfXObjectCollection XObjects
		{
			get
			{
				if ((xObjects == (null)))
				{
					xObjects = new PdfXObjectCollection(this);
				}
				return xObjects;
			}
		}
		/// <summary>
		/// Gets a page annotation collection.
		/// </summary>
		public PdfAnnotationCollection Annotations
		{
			get
			{
				if ((annotations == (null)))
				{
					annotations = new PdfAnnotationCollection(this);
				}
				return annotations;
			}
		}

		internal DraneZo.Page GetAsposePage()
		{
			return this.asposePage;
		}

		private void SetAsposePage(DraneZo.Page value)
		{
			this.asposePage = value;
		}

		internal PdfContent GetContent3()
		{
			return this.content;
		}

		internal DraneZo.Rectangle GetPageRectangle()
		{
			// The crop box is passed through the page rotation, so Width and Height describe the
			// page as displayed; for example a 612 x 792 crop box on a page rotated 90 degrees
			// gives 792 x 612.
			return GetAsposePage().RotationMatrix.Transform(GetAsposePage().CropBox);
		}

		internal void ApplyWatermark(Watermark watermark)
		{
			this.strategyRegistry.Apply(this, watermark, null, WatermarkAction.Add);
		}

		internal void ApplyBackgroundWatermark(Watermark watermark)
		{
			this.strategyRegistry.Apply(this, watermark, null, WatermarkAction.AddBackground);
		}

		internal void ApplyWatermarkWithFlag(Watermark watermark, bool before)
		{
			// A single ActivationSetting carries the before flag to the strategy registry.
			SettingsBase[] basic = new SettingsBase[1];

			ActivationSetting encoding = new ActivationSetting();
			encoding.IsActive(before);
			basic[0] = encoding;
			SettingsCollection settings = new SettingsCollection(basic);

			this.strategyRegistry.Apply(this, watermark, settings, WatermarkAction.AddWithSettings);
		}

		/// <summary>
		/// Rasterizes the PDF page and replaces it with the resulting image.
		/// </summary>
		/// <param name="horizontalResolution">The horizontal image resolution.</param>
		/// <param name="verticalResolution">The vertical image resolution.</param>
		/// <param name="imageFormat">The PDF page image conversion format.</param>
		public virtual void Rasterize(int horizontalResolution, int verticalResolution, PdfImageConversionFormat imageFormat)
		{
			using (System.IO.Stream stream = new MemoryStream(0))
			{
				ImageDevice device = ImageDeviceCache.GetDevice(imageFormat);
				device.Resolution.X = horizontalResolution;
				device.Resolution.Y = verticalResolution;
				// Process leaves the stream positioned at its end, which is why it is rewound
				// before AddImage.
				device.Process(GetAsposePage(), stream);

				// The number and size are read before Delete, because the old page is gone
				// afterwards.
				int number = GetAsposePage().Number;
				DraneZo.Rectangle rect = new DraneZo.Rectangle(0, 0, GetPageRectangle().Width, GetPageRectangle().Height);
				// Deleting and inserting at the same number keeps the page order. The field is
				// repointed to the new page so that later calls use the replacement.
				content.GetDocument().Pages.Delete(number);
				SetAsposePage(content.GetDocument().Pages.Insert(number));
				// The new page takes the displayed size with its origin at 0,0, so the image
				// covers the whole page.
				GetAsposePage().Rect = rect;
				stream.Position = 0;
				GetAsposePage().AddImage(stream, rect);
			}
		}

		internal void AddArtifact(DraneZo.Artifact artifact)
		{
			// Forwards only when the collection has already been built; otherwise the call does
			// nothing.
			if ((artifacts != (null)))
			{
				artifacts.AddArtifact(artifact);
			}
		}

		internal void AddAnnotation(Annotation annotation)
		{
			if ((annotations != (null)))
			{
				annotations.AddAnnotation(annotation);
			}
		}
	}
}
