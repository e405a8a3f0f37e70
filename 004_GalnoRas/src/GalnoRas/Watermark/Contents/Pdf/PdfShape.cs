/*
 * Base class for shapes found by watermark search on a PDF page, giving text and image access over
 * two XForms that each subclass supplies. Reading Text extracts flattened text from the content
 * XForm, while writing it goes through a lazily built fragment collection. The Image getter and
 * setter share one lazily created ImageOperatorResolver. The setter swaps the image resource and
 * inserts a Do operator, plus a sizing matrix when there is no anchor operator. The search-adapter
 * overrides route text, fragments, image and raw data through these properties, and the page
 * number comes from the owning page.
 */
using System.Runtime.InteropServices;
using DraneZo;
using DraneZo.Operators;
using DraneZo.Text;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Contents;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents an abstract PDF shape; a parent for all shapes the watermarks can search for in a PDF document.
	/// </summary>
	[ComVisible(false)]
	public abstract class PdfShape : ShapeSearchAdapter, IRotatableTwoDObject, ITwoDObject
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly PdfPage page;
		/// <summary>
		/// Created on first Image access by EnsureImageResolver; while CreateImageContext returns
		/// null it stays null and creation is retried on the next access.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ImageOperatorResolver imageResolver;
		/// <summary>
		/// Holds the last image returned or assigned, so the setter can unregister it from the
		/// image resources before replacing it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PdfWatermarkableImage image;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private FormattedTextFragmentCollection formattedTextFragments;

		/// <summary>
		/// Gets the X coordinate of the search result.
		/// </summary>
		public abstract double X
		{
			get;
		}
		/// <summary>
		/// Gets the Y coordinate of the search result.
		/// </summary>
		public abstract double Y
		{
			get;
		}
		/// <summary>
		/// Gets the width of the search result in pixels.
		/// </summary>
		public abstract double Width
		{
			get;
		}
		/// <summary>
		/// Gets the height of the search result in pixels.
		/// </summary>
		public abstract double Height
		{
			get;
		}
		/// <summary>
		/// Gets the rotation angle of the search result in degrees.
		/// Positive value is clockwise rotation angle in degrees, negative value is counterclockwise rotation in degrees.
		/// </summary>
		public abstract double RotateAngle
		{
			get;
		}

		/// <summary>
		/// Image access needs GetValsaVoForm to be non-null, and formatted fragments need both
		/// forms to be non-null and to have contents.
		/// </summary>
		internal abstract DraneZo.XForm GetValsaVoForm();
		internal abstract DraneZo.XForm GetContentXForm();

		internal PdfShape(PdfPage page)
		{
			this.page = page;
		}

		#region IFormattedTextSearchResult

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public virtual string Text
		{
			get
			{
				// Extraction runs only when the content XForm exists and has contents; otherwise
				// the getter returns an empty string, never null.
				if ((GetContentXForm() != (null)) && PdfXFormUtilities.HasContents(GetContentXForm()))
				{
					TextAbsorber absorber = new TextAbsorber(new TextExtractionOptions(TextExtractionOptions.TextFormattingMode.Flatten));
					absorber.Visit(GetContentXForm());
					return absorber.Text;
				}
				return string.Empty;
			}
			set
			{
				// The setter does not touch the XForm itself; when either form is missing or
				// empty, the fragment collection is of type NoFormattedText.
				FormattedTextFragments.SetText(value);
			}
		}
		/// <summary>
		/// Gets the formatted text fragments.
		/// </summary>
		public FormattedTextFragmentCollection FormattedTextFragments
		{
			get
			{
				if ((formattedTextFragments == (null)))
				{
					formattedTextFragments = CreateFragmentCollection();
				}
				return formattedTextFragments;
			}
		}

		#endregion IFormattedTextSearchResult

		#region IImageSearchResult

		/// <summary>
		/// Gets or sets the image.
		/// </summary>
		public PdfWatermarkableImage Image
		{
			get
			{
				EnsureImageResolver();
				if ((imageResolver != (null)))
				{
					if (imageResolver.GetImage() != (null))
					{
						// Each get builds a new wrapper and caches it in image, so a later set
						// unregisters the most recently returned instance; null is returned when
						// there is no resolver or no image.
						image = PdfWatermarkableImage.Create(imageResolver.GetImages(), imageResolver.GetImageName(), page.GetContent3());
						return image;
					}
				}
				return null;
			}
			set
			{
				EvaluationLimits.ValidatePartChange();

				EnsureImageResolver();
				if ((imageResolver != (null)))
				{
					// Removes the previous image first: the tracked wrapper is unregistered, then
					// the resource under the resolver's image name is deleted.
					if ((image != (null)))
					{
						image.UnregisterFromCollection(imageResolver.GetImages());
					}
					if ((imageResolver.GetImage() != (null)))
					{
						imageResolver.GetImages().Delete(imageResolver.GetImageName());
					}
					if (value != (null))
					{
						string name;
						// A value without an underlying image adds itself and is tracked by the
						// content; a value with one is stored under a unique name and registered
						// under that name.
						if (value.GetImage() == (null))
						{
							name = value.AddImageToCollection(imageResolver.GetImages());
							page.GetContent3().AddWatermarkableImage(value);
						}
						else
						{
							name = ImageNameHelper.AddUniqueImage(imageResolver.GetImages(), value.GetImage());
							value.RegisterInCollection(imageResolver.GetImages(), name);
						}
						value.AttachContent(page.GetContent3());
						imageResolver.SetDoOperator(new Do(name));

						// Operator indexes are 1-based. When an anchor operator lies within
						// 1..Count, Do goes right after it, so an anchor at index 3 gives Do at 4.
						if ((imageResolver.GetOperator() != (null)) && (imageResolver.GetOperator().Index > 0) && (imageResolver.GetOperator().Index <= imageResolver.GetOperators().Count))
						{
							imageResolver.GetOperators().Insert(imageResolver.GetOperator().Index + 1, imageResolver.GetDoOperator());
						}
						else
						{
							// Otherwise leading GSave operators are skipped: for [GSave, GSave, X]
							// the index becomes 3.
							int index = 1;
							while ((index <= imageResolver.GetOperators().Count) && (imageResolver.GetOperators()[index] is GSave))
							{
								index++;
							}
							// The matrix scales the unit image space to value.Width by
							// value.Height.
							DraneZo.Matrix imageSize = new DraneZo.Matrix(value.Width, 0, 0, value.Height, 0, 0);
							imageResolver.SetOperator(new ConcatenateMatrix(imageSize));
							// Both operators are inserted at the same index, so the matrix ends up
							// before Do and takes effect on it.
							imageResolver.GetOperators().Insert(index, imageResolver.GetDoOperator());
							imageResolver.GetOperators().Insert(index, imageResolver.GetOperator());
						}
					}
					// Assigning null clears the image: the old resource is removed and nothing is
					// drawn in its place.
					image = value;
					return;
				}
				// Reached only when no resolver could be created.
				ArgumentGuard2.ThrowImageNotSettable();
			}
		}

		#endregion IImageSearchResult

		internal virtual ImageOperatorResolver CreateImageContext()
		{
			if ((GetValsaVoForm() != (null)))
			{
				// When the form holds no image, the fallback resolver has no anchor operator, so
				// the setter takes the GSave-skipping branch.
				ImageOperatorResolver query = PdfXFormUtilities.FindFirstImage(GetValsaVoForm());
				if (query == null)
				{
					query = new ImageOperatorResolver(GetContentXForm().Resources.Images, GetContentXForm().Contents, null);
				}
				return query;
			}
			return null;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override int? GetPageNumber()
		{
			return page.GetPageLimit();
		}

		#region ISearchResult

		internal override string GetText()
		{
			return Text;
		}

		internal override void SetText(string value)
		{
			Text = value;
		}

		#endregion ISearchResult

		#region IFormattedTextFragmentCollectionProvider

		internal override GalnoRas.Watermark.Search.FormattedTextFragmentCollection GetFormattedFragments()
		{
			return FormattedTextFragments;
		}

		#endregion IFormattedTextFragmentCollectionProvider

		#region WatermarkableImageProvider

		internal override GalnoRas.Watermark.Contents.Image.WatermarkableImage GetWatermarkableImage()
		{
			return Image;
		}

		/// <summary>
		/// Null clears the image; otherwise the bytes are wrapped and applied through the Image
		/// setter, with the same validation.
		/// </summary>
		internal override void SetData(byte[] value)
		{
			this.Image = value != null ? new PdfWatermarkableImage(value) : null;
		}

		#endregion WatermarkableImageProvider

		/// <summary>
		/// The shape-backed collection is used only when both forms exist and both have contents.
		/// </summary>
		private FormattedTextFragmentCollection CreateFragmentCollection()
		{
			if ((GetValsaVoForm() != (null)) && (GetContentXForm() != (null))
					&& PdfXFormUtilities.HasContents(GetValsaVoForm()) && PdfXFormUtilities.HasContents(GetContentXForm()))
			{
				return new PdfShapeFormattedTextFragmentCollection(GetContentXForm(), GetValsaVoForm());
			}
			return new FormattedTextFragmentCollection(FormattedTextFragmentCollectionType.NoFormattedText);
		}

		private void EnsureImageResolver()
		{
			if ((imageResolver == (null)))
			{
				imageResolver = CreateImageContext();
			}
		}
	}
}
