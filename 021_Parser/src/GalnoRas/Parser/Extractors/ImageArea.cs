using System;
using System.IO;

namespace GalnoRas.Parser.Extractors
{
	/// <summary>
	/// Image area. Represents image found in the document.
	/// </summary>
	public sealed class ImageArea
	{
		private Stream imageStream;
		private DocumentPage page;
		private Rectangle rectangle;
		private double rotation;
		private string mediaType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageArea" /> class.
		/// </summary>
		/// <param name="rectangle">The image rectangle.</param>
		/// <param name="imageStream">The image stream.</param>
		/// <param name="mediaType">Type of the media.</param>
		/// <param name="rotation">The rotation angle.</param>
		/// <param name="page">The page.</param>
		/// <exception cref="ArgumentNullException"><paramref name="rectangle"/>, <paramref name="imageStream"/>, or <paramref name="page"/> parameter is null.</exception>
		public ImageArea(Rectangle rectangle, Stream imageStream, string mediaType, double rotation, DocumentPage page)
			: this(rectangle, imageStream, mediaType, rotation)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}
			this.setPage(page);
			this.page.add(this);
		}

		internal ImageArea(Rectangle rectangle, Stream imageStream, string mediaType, double rotation)
		{
			if (rectangle == null)
			{
				throw new ArgumentNullException("rectangle");
			}

			if (imageStream == null)
			{
				throw new ArgumentNullException("imageStream");
			}

			this.setRectangle(rectangle);
			this.setMediaType(mediaType == null ? string.Empty : mediaType.ToUpperInvariant());
			this.setRotation(rotation);
			this.imageStream = imageStream;
		}

		/// <summary>
		/// Gets the page where image area is found.
		/// </summary>
		/// <value>
		/// The page where image area is found.
		/// </value>
		public DocumentPage Page
		{
			get { return this.page; }
		}

		internal void setPage(DocumentPage value)
		{
			this.page = value;
		}

		/// <summary>
		/// Gets and area rectangle
		/// </summary>
		public Rectangle Rectangle
		{
			get { return this.rectangle; }
		}

		private void setRectangle(Rectangle value)
		{
			this.rectangle = value;
		}

		/// <summary>
		/// Gets the angle by which the image is rotated. Angle is clockwise, measured in degrees.
		/// </summary>
		public double Rotation
		{
			get { return this.rotation; }
		}

		private void setRotation(double value)
		{
			this.rotation = value;
		}

		/// <summary>
		/// Gets the MIME type of an image
		/// </summary>
		public string MediaType
		{
			get { return this.mediaType; }
		}

		private void setMediaType(string value)
		{
			this.mediaType = value;
		}

		public Stream GetBitmapStream()
		{
			this.imageStream.Position = 0;

			var bitmapStream = new MemoryStream();
			using (var image = System.Drawing.Image.FromStream(this.imageStream))
			{
				image.Save(bitmapStream, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			bitmapStream.Position = 0;

			return bitmapStream;
		}

		/// <summary>
		/// Returns the raw unprocessed contents of the PDF stream as unfiltered stream.
		/// </summary>
		/// <returns>Image stream.</returns>
		public Stream GetRawStream()
		{
			this.imageStream.Position = 0;
			return this.imageStream;
		}

		public void Dispose()
		{
			if (this.Page != null)
			{
				this.Page.remove(this);
			}
			if (this.imageStream != null)
			{
				this.imageStream.Dispose();
				this.imageStream = null;
			}
		}
	}
}
