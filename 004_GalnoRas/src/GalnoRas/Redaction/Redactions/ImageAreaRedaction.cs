using System;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;

using GalnoRas.Redaction;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Integration;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Redaction of an image area in a <see cref="GalnoRas.Redaction.Redactor">document</see>.
	/// </summary>
	/// <remarks>
	/// Fills an area defined by its size with a configured color
	/// </remarks>
	/// <seealso cref="RegionReplacementOptions"/>
	/// <seealso cref="PageAreaFilter"/>
	[ComVisible(false)]
	public class ImageAreaRedaction : Redaction
	{
		/// <summary>
		/// Creates a new instance of <see cref="ImageAreaRedaction"/>.
		/// </summary>
		/// <param name="topLeft">Top-left corner of the area</param>
		/// <param name="options">Options for the replacement</param>
		public ImageAreaRedaction(Point topLeft, RegionReplacementOptions options)
		{
			TopLeft = topLeft;
			Options = options;
			// Starts with no filters, so GetPageAreaFilter finds none and the area is clipped only
			// by the image itself.
			SetFilters(new RedactionFilter[0]);
		}

		/// <summary>
		/// Gets options for the replacement.
		/// </summary>
		public RegionReplacementOptions Options { get; private set; }

		RedactionFilter[] filters;

		internal RedactionFilter[] GetFilters()
		{
            return filters;
        }

		internal void SetFilters(RedactionFilter[] value)
		{
            filters = value;
        }

        /// <summary>
        /// Gets the top-left corner of the area to be redacted.
        /// </summary>
        public Point TopLeft { get; private set; }

		/// <summary>
		/// Gets a description of this redaction
		/// </summary>
		public override string Description
		{
			get {
				return String.Format(@"{0} (drawing block {1}x{2} at ({3},{4}))",
					base.Description,
					Options.Size.Width, Options.Size.Height,
					TopLeft.X, TopLeft.Y
					);
			}
		}

		IImageFormatInstance[] GetImages(DocumentFormatInstance formatInstance)
		{
			if (formatInstance is IFixedFormatDocument)
				return (formatInstance as IFixedFormatDocument).LoadImages(GetFilters());
			else if (formatInstance is IImageFormatProvider)
				return (formatInstance as IImageFormatProvider).ImageFormats();

			throw new GalnoRasRedactionException("Unsupported image instance container");
		}

		/// <summary>
		/// Applies redaction to an <see cref="GalnoRas.Redaction.Redactor"/>
		/// </summary>
		/// <param name="formatInstance">Document instance</param>
		/// <returns>Log entry for this redaction</returns>
		public override RedactorLogEntry ApplyTo(DocumentFormatInstance formatInstance)
		{
			if (formatInstance is IImageFormatProvider || formatInstance is IFixedFormatDocument)
			{
				var entry = new RedactionLogger(this);
				int i = 0;
				// Images are numbered from 1 in the log, e.g. "Image 3". Every image spends one
				// unit of the Image licence level. Once that runs out, the remaining images are
				// logged as skipped with the trial message.
				foreach (var imageFormatInstance in GetImages(formatInstance))
				{
					i++;
					RedactionResult result = null;
					string details = string.Format("Image {0}", i);
					if (entry.GetContext().TryConsume(LicenseLevel2.Image))
					{
						result = ApplyTo(imageFormatInstance, formatInstance, details).Result;
					}
					else
					{
						result = RedactionResult.Skipped(entry.GetContext().GetTrialMessage());
					}
					entry.LogResult(details, result);
				}
				return entry.BuildLogEntry();
			}
			else
				return ApplyTo(formatInstance as IImageFormatInstance, formatInstance);
		}

		/// <summary>
		/// Gets the actual redaction area of this redaction on an image.
		/// </summary>
		/// <param name="formatInstance">The image to yield actual redaction area on.</param>
		/// <returns>The actual redaction area of this redaction on the image.</returns>
		Rectangle GetEditableArea(IImageFormatInstance formatInstance)
		{
			// The redaction area in image coordinates. It is kept separate from result because
			// result is replaced and clipped below.
			Rectangle area = new Rectangle(TopLeft, Options.Size);

			// Start with redaction area.
			Rectangle result = new Rectangle(TopLeft, Options.Size);

			// Yield area part on the image.
			IRedactionTarget actual = formatInstance as IRedactionTarget;
			if (actual != null && actual.HasActualArea())
				result = actual.Bounds();

			// Limit area to the page area.
			PageAreaFilter pageArea = GetPageAreaFilter();
			if (pageArea != null)
				result.Intersect(pageArea.Rectangle);

			// Limit area to the clip.
			if (actual != null && actual.HasActualArea())
			{
				Rectangle clip = actual.Bounds();

				// Make the area relative to the clip.
				result = new Rectangle(
					result.X - clip.X,
					result.Y - clip.Y,
					result.Width,
					result.Height);

				// Intersect with area.
				result.Intersect(area);
			}

			// If there is actual part of the image, upscale it to target image coordinates.
			if (actual != null && actual.HasActualArea())
			{
				int left = result.X;
				int top = result.Y;
				int width = result.Width;
				int height = result.Height;

				// Scales from bounds to the image's own pixel size, with truncation. For example,
				// dimensions 200 wide and bounds 100 wide give factor 2, so left 10 becomes 20 and
				// width 30 becomes 60.
				double factorX = 1f;
				if (actual.Dimensions().Width != actual.Bounds().Width)
				{
					factorX = (double)actual.Dimensions().Width / (double)actual.Bounds().Width;
					left = (int)(left * factorX);
					width = (int)(width * factorX);
				}

				double factorY = 1f;
				if (actual.Dimensions().Height != actual.Bounds().Height)
				{
					factorY = (double)actual.Dimensions().Height / (double)actual.Bounds().Height;
					top = (int)(top * factorY);
					height = (int)(height * factorY);
				}

				result = new Rectangle(left, top, width, height);
			}				

			return result;
		}

		RedactorLogEntry ApplyTo(IImageFormatInstance formatInstance, DocumentFormatInstance documentFormatInstance, string details = "")
		{
			if (formatInstance != null)
			{
				var rectangle = GetEditableArea(formatInstance);

				// An empty rectangle means there is no overlap with the page area or the clip.
				if (!rectangle.IsEmpty)
				{
					// The size offered for acceptance and used for filling is the clipped size,
					// not Options.Size.
					var replacement = new RegionReplacementOptions(Options.FillColor, rectangle.Size);
					if (documentFormatInstance.IsRedactionAccepted(new RedactionDescription(RedactionType.ImageArea, RedactionActionType.Replacement, replacement, details)))
					{
						var actionResult = formatInstance.EditArea(rectangle.Location, replacement);
						return new RedactorLogEntry(this, actionResult);
					}
					else
					{
						var actionResult = RedactionResult.Skipped("Redaction rejected by user");
						return new RedactorLogEntry(this, actionResult);
					}
				}
				else
				{
					var actionResult = RedactionResult.Skipped("This area does not intersect the given PageAreaFilter");
					return new RedactorLogEntry(this, actionResult);
				}
			}
			else
			{
				var actionResult = RedactionResult.Skipped("This format is not an image");
				return new RedactorLogEntry(this, actionResult);
			}
		}

		PageAreaFilter GetPageAreaFilter()
		{
			// The null check covers SetFilters(null). Only the first PageAreaFilter found is used.
			if (GetFilters() != null && GetFilters().Length > 0)
			{
				foreach (RedactionFilter filter in GetFilters())
				{
					if (filter is PageAreaFilter)
						return filter as PageAreaFilter;
				}
			}
			return null;
		}
	}
}
