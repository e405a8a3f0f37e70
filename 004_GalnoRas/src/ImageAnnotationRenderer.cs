/*
 * Produces a ready-to-insert image stream for an image annotation and computes its rotated bounds.
 * Bytes come from the base64 ImageData if present, otherwise from a local file, otherwise from a
 * download. EnsureImageData then writes base64 back onto the annotation, which changes the
 * caller's object. Depending on the document type, opacity, resizing and rotation follow in that
 * order, and each step decodes the previous stream and returns a new PNG MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using Rectangle = GalnoRas.Annotation.Models.Rectangle;

internal static class ImageAnnotationRenderer
{
	public static Stream RenderAnnotationImage(ImageAnnotation annotation, DocumentType documentType)
	{
		Stream stream = ImageAnnotationRenderer.LoadImageStream(annotation);
		ImageAnnotationRenderer.EnsureImageData(annotation, stream);
		// Opacity applies to Cells, Diagram, Images, Slides and Words, while resize and rotate
		// apply only to Images.
		if (ImageAnnotationRenderer.OpacityTypes.Contains(documentType))
		{
			stream = ImageAnnotationRenderer.ApplyOpacity(stream, annotation.Opacity);
		}
		if (ImageAnnotationRenderer.ResizeTypes.Contains(documentType))
		{
			// The box size is truncated to int, so a width of 100.9 becomes 100.
			stream = ImageAnnotationRenderer.Resize(stream, (int)annotation.Box.Width, (int)annotation.Box.Height);
		}
		if (ImageAnnotationRenderer.RotateTypes.Contains(documentType))
		{
			stream = ImageAnnotationRenderer.Rotate(stream, annotation.Angle);
		}
		// Rewinds because the last step leaves the position wherever its own read or write ended,
		// and callers expect to read from the start.
		stream.Position = 0L;
		return stream;
	}

	private static Stream LoadImageStream(ImageAnnotation annotation)
	{
		Stream stream = ImageAnnotationRenderer.ReadImageData(annotation);
		Stream result;
		// Order of precedence is embedded data, then an existing file path, then treating
		// ImagePath as a download address.
		if (stream != null)
		{
			result = stream;
		}
		else if (File.Exists(annotation.ImagePath))
		{
			MemoryStream memoryStream = new MemoryStream();
			using (FileStream fileStream = new FileStream(annotation.ImagePath, FileMode.Open))
			{
				DocumentTypeDetector.CopyStream(fileStream, memoryStream);
				// Rewound so the later Bitmap decode reads from the first byte.
				memoryStream.Position = 0L;
			}
			result = memoryStream;
		}
		else
		{
			result = ImageAnnotationRenderer.DownloadImage(annotation.ImagePath);
		}
		return result;
	}

	private static Stream ReadImageData(ImageAnnotation annotation)
	{
		if (string.IsNullOrEmpty(annotation.ImageData))
		{
			return null;
		}
		return new MemoryStream(Convert.FromBase64String(annotation.ImageData));
	}

	private static Stream DownloadImage(string address)
	{
		Stream stream = ImageAnnotationRenderer.TryDownload(address);
		if (stream == null)
		{
			stream = ImageAnnotationRenderer.TryDownload("http://" + address);
		}
		if (stream == null)
		{
			stream = ImageAnnotationRenderer.TryDownload("http://www." + address);
		}
		if (stream == null)
		{
			// Thrown only after all three address forms have failed.
			throw new ImageNotLoadedException("Image cannot be downloaded from this source: " + address);
		}
		return stream;
	}

	private static Stream TryDownload(string address)
	{
		Stream result = null;
		using (WebClient webClient = new WebClient())
		{
			try
			{
				result = new MemoryStream(webClient.DownloadData(address));
			}
			catch
			{
				result = null;
			}
		}
		return result;
	}

	private static void EnsureImageData(ImageAnnotation annotation, Stream stream)
	{
		// Existing data is kept untouched; otherwise the decoded image is re-encoded in its own
		// RawFormat and stored, so later renders of the same annotation take the ImageData path.
		if (!string.IsNullOrEmpty(annotation.ImageData))
		{
			return;
		}
		using (Image image = new Bitmap(stream))
		{
			annotation.ImageData = ImageAnnotationRenderer.ToBase64(image);
		}
	}

	private static string ToBase64(Image image)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			image.Save(memoryStream, image.RawFormat);
			return Convert.ToBase64String(memoryStream.ToArray());
		}
	}

	private static Stream ApplyOpacity(Stream source, double? opacity)
	{
		// A null opacity or one of 1.0 or more returns the source stream unchanged, without
		// decoding it.
		if (opacity.HasValue && opacity.Value < 1.0)
		{
			MemoryStream memoryStream = new MemoryStream();
			using (Image image = new Bitmap(source))
			{
				using (Image image2 = new Bitmap(image.Width, image.Height))
				{
					using (Graphics graphics = Graphics.FromImage(image2))
					{
						ColorMatrix newColorMatrix = new ColorMatrix();
						// Matrix33 scales the alpha channel, so 0.5 halves every pixel's alpha;
						// the result is saved as PNG, which keeps that alpha.
						newColorMatrix.Matrix33 = (float)opacity.Value;
						using (ImageAttributes imageAttributes = new ImageAttributes())
						{
							imageAttributes.SetColorMatrix(newColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
							graphics.DrawImage(image, new System.Drawing.Rectangle(0, 0, image2.Width, image2.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
						}
						image2.Save(memoryStream, ImageFormat.Png);
					}
				}
			}
			return memoryStream;
		}
		return source;
	}

	private static Stream Resize(Stream source, int width, int height)
	{
		// Stretches the image to exactly width by height without keeping the aspect ratio.
		MemoryStream memoryStream = new MemoryStream();
		System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, width, height);
		using (Bitmap bitmap = new Bitmap(width, height))
		{
			using (Image image = new Bitmap(source))
			{
				// Copies the source DPI so the resized image keeps the same physical resolution
				// metadata.
				bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					// SourceCopy overwrites target pixels instead of blending them with the empty
					// canvas.
					graphics.CompositingMode = CompositingMode.SourceCopy;
					graphics.CompositingQuality = CompositingQuality.HighQuality;
					graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
					graphics.SmoothingMode = SmoothingMode.HighQuality;
					graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
					using (ImageAttributes imageAttributes = new ImageAttributes())
					{
						// TileFlipXY mirrors edge pixels during sampling, which keeps the bicubic
						// filter from pulling in transparent or dark pixels at the borders.
						imageAttributes.SetWrapMode(WrapMode.TileFlipXY);
						graphics.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
					}
				}
			}
			bitmap.Save(memoryStream, ImageFormat.Png);
		}
		return memoryStream;
	}

	private static Bitmap RotateBitmap(Bitmap source, double angle)
	{
		float height = Convert.ToSingle(source.Height);
		float width = Convert.ToSingle(source.Width);
		// Arguments go in height, width order to match CalculateRotatedSize; the canvas grows to
		// the rotated bounding box so no corner is clipped.
		Rectangle bounds = ImageAnnotationRenderer.CalculateRotatedSize(Convert.ToSingle(source.Height), Convert.ToSingle(source.Width), angle);
		int newWidth = Convert.ToInt32(bounds.Width);
		int newHeight = Convert.ToInt32(bounds.Height);
		Bitmap bitmap = new Bitmap(Convert.ToInt32(newWidth), Convert.ToInt32(newHeight));
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			// Translating to the canvas center, rotating and translating back makes the rotation
			// pivot on the center rather than the top-left corner.
			graphics.TranslateTransform((float)newWidth / 2f, (float)newHeight / 2f);
			graphics.RotateTransform((float)angle);
			graphics.TranslateTransform(-(float)newWidth / 2f, -(float)newHeight / 2f);
			// The source is drawn centered on the larger canvas, offset by half the size
			// difference on each axis.
			graphics.DrawImage(source, ((float)newWidth - width) / 2f, ((float)newHeight - height) / 2f, width, height);
		}
		return bitmap;
	}

	private static Stream Rotate(Stream source, double? angle)
	{
		Stream result = source;
		// Only a null angle skips work; an angle of 0 still decodes and re-encodes the image as
		// PNG.
		if (angle != null)
		{
			MemoryStream memoryStream = new MemoryStream();
			using (Bitmap image = new Bitmap(source))
			{
				using (Image rotated = ImageAnnotationRenderer.RotateBitmap(image, angle.Value))
				{
					rotated.Save(memoryStream, ImageFormat.Png);
				}
			}
			result = memoryStream;
		}
		return result;
	}

	/// <summary>
	/// A null angle counts as 0, which gives back the box size itself, and the unrotated box's X
	/// and Y are kept as the position.
	/// </summary>
	public static Rectangle GetRotatedBounds(ImageAnnotation annotation)
	{
		float height = annotation.Box.Height;
		float width = annotation.Box.Width;
		double? angle = annotation.Angle;
		Rectangle rectangle = ImageAnnotationRenderer.CalculateRotatedSize(height, width, angle.GetValueOrDefault());
		rectangle.X = annotation.Box.X;
		rectangle.Y = annotation.Box.Y;
		return rectangle;
	}

	/// <summary>
	/// Angles are in degrees, and for angles whose remainder mod 180 is 90 or more the sides swap
	/// roles. For example, width 100, height 50 and 30 degrees give width 100·cos30 + 50·cos60 ≈
	/// 111.6 and height 100·sin30 + 50·sin60 ≈ 93.3.
	/// </summary>
	private static Rectangle CalculateRotatedSize(float height, float width, double angle)
	{
		double h = Convert.ToDouble(height);
		double w = Convert.ToDouble(width);
		double first;
		double second;
		if (angle % 180.0 < 90.0)
		{
			first = w;
			second = h;
		}
		else
		{
			first = h;
			second = w;
		}
		double alpha = angle % 90.0;
		double beta = 90.0 - alpha;
		// Multiplies by π/180 to convert degrees to radians for Math.Cos and Math.Sin.
		alpha *= 0.017453292519943295;
		beta *= 0.017453292519943295;
		double newWidth = first * Math.Cos(alpha);
		newWidth += second * Math.Cos(beta);
		double newHeight = first * Math.Sin(alpha);
		newHeight += second * Math.Sin(beta);
		return new Rectangle
		{
			Width = Convert.ToSingle(newWidth),
			Height = Convert.ToSingle(newHeight)
		};
	}

	/// <summary>
	/// Document types that get each transform in RenderAnnotationImage; adding a type here enables
	/// that step for it.
	/// </summary>
	private static readonly List<DocumentType> ResizeTypes = new List<DocumentType>
	{
		DocumentType.Images
	};

	private static readonly List<DocumentType> RotateTypes = new List<DocumentType>
	{
		DocumentType.Images
	};

	private static readonly List<DocumentType> OpacityTypes = new List<DocumentType>
	{
		DocumentType.Cells,
		DocumentType.Diagram,
		DocumentType.Images,
		DocumentType.Slides,
		DocumentType.Words
	};
}
