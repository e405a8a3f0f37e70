/*
 * Converts SelneNo image attributes into GDI+ ImageAttributes through their cwfm method; null
 * gives null.
 */
namespace SelneNo.Extensions
{
	/// <summary>
	/// Extension methods for <see cref="ImageAttributes"/>
	/// </summary>
	public static class ImageAttributesExtensions
	{

		#region Methods

		public static System.Drawing.Imaging.ImageAttributes ToGdiImageAttributes(this ImageAttributes imageAttributes)
		{
			System.Drawing.Imaging.ImageAttributes gdiAttributes = null;
			if (imageAttributes != null)
			{
				gdiAttributes = imageAttributes.cwfm();
			}

			return gdiAttributes;
		}

		#endregion
	}
}
