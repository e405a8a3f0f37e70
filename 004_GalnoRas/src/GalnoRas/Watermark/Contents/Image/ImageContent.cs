/*
 * Holds an image loaded from the source stream and presents it as content with one frame and one
 * page. The image part is created once in the constructor and shared by the frame list, the size
 * properties, saving, preview and document info. Resolve runs the prepare step, which scans a
 * built-in text watermark onto the image, then saves the image part and raises the changed event.
 * ApplyWatermark scans any other watermark onto the image in the same way.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Image;
using GalnoRas.Watermark.Watermarks;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Image
{
	[ComVisible(false)]
	public class ImageContent : Content
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FileType _fileType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ImageContentPart _image;

		internal ImageContent(StreamSlice source, WatermarkStrategyRegistry<ContentSource2> registry, FileType fileType, ImageLoadOptions options, WatermarkerSettings settings)
			: base(source, registry, options, settings)
		{
			_fileType = fileType;
			SetImage(new ImageContentPart(source.GetBaseStream()));
			// The single frame reuses the same underlying image object and carries no frame index.
			// Multiframe subclasses replace these children after this constructor returns.
			SetChildren((IReadableList<ContentPart>)new ImageFrameCollection(this, new global::SelneNo.Image[1]
			{
				GetImage().GetImage()
			}, registry, false));
		}

		public int Height
		{
			get
			{
				int height = GetImage().GetHeight();
				return height;
			}
		}

		public int Width
		{
			get
			{
				int width = GetImage().GetWidth();
				return width;
			}
		}

		internal ImageContentPart GetImage()
		{
			return _image;
		}

		private void SetImage(ImageContentPart value)
		{
			_image = value;
		}

		internal override IDocumentInfo GetDocumentInfo()
		{
			IList<PageInfo> pages = new List<PageInfo>(1)
			{
				new PageInfo(1, Width, Height)
			};
			// Size comes from the source slice length, and the page count is fixed at 1 whatever
			// the format.
			return new DocumentInfo3(_fileType, false, 1, GetSource().GetLength(), pages);
		}

		internal override FileType GetFileType()
		{
			return _fileType;
		}

		/// <summary>
		/// Order matters here. The watermark is scanned onto the image before GetImage().Save6()
		/// runs, and listeners are notified only after that call.
		/// </summary>
		internal override void Resolve()
		{
			Prepare();
			GetImage().Save6();
			RaiseChanged();
		}

		/// <summary>
		/// Builds red, centred text on a white background at 30% opacity, scaled to fill its
		/// parent. Portrait images get a 90 degree turn: an image 600 wide and 800 high is rotated,
		/// while one 800 by 800 is not.
		/// </summary>
		internal DefaultWatermark CreateEvaluationWatermark()
		{
			Font font = new Font("Arial", 10f);
			DefaultWatermark watermark = new DefaultWatermark("Evaluation only.\r\nCreated with GalnoRas.Watermark.\r\nCopyright 2024 Example Corp.", font);
			watermark.HorizontalAlignment = HorizontalAlignment.Center;
			watermark.VerticalAlignment = VerticalAlignment.Center;
			watermark.ForegroundColor = Watermarks.Color.Red;
			watermark.SizingType = SizingType.ScaleToParentDimensions;
			watermark.ScaleFactor = 1d;
			watermark.BackgroundColor = Watermarks.Color.White;
			watermark.Opacity = 0.3;
			if (Height > Width)
				watermark.RotateAngle = 90.0;
			watermark.TextAlignment = TextAlignment.Center;
			return watermark;
		}

		internal override void OnPrepare()
		{
			Watermark watermark = CreateEvaluationWatermark();
			ScanWatermark(watermark);
		}

		internal override void SaveAs(string filePath)
		{
			SaveAs(filePath, (SaveOptions)new ImageSaveOptions());
		}

		internal override void SaveAs(string filePath, SaveOptions options)
		{
			GetImage().Save4(filePath, true);
		}

		internal override void SaveAs(Stream stream)
		{
			SaveAs(stream, (SaveOptions)new ImageSaveOptions());
		}

		internal override void SaveAs(Stream stream, SaveOptions options)
		{
			GetImage().Save5(stream);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				var img = GetImage();

				if (!img.IsValid())
				{
					img.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal override void ApplyWatermark(Watermark watermark, WatermarkOptions options)
		{
			ScanWatermark(watermark);
		}

		internal override void GeneratePreview(PreviewOptions options)
		{
			PreviewOptions previewOptions = options;
			new PreviewImageRenderer(previewOptions, GetImage().GetImage()).RenderPages();
		}
	}
}
