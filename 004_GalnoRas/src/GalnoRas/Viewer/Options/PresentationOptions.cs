using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Presentation options
	/// </summary>
	[ComVisible(false)]
	public class PresentationOptions
	{
		#region Fields

		/// <summary>
		/// Defaults to false.
		/// </summary>
		private bool renderToPureHtml;
		/// <summary>
		/// Defaults to DocumentResolution (value 0), which GetPicturesCompression maps to the
		/// source document resolution. The setter accepts any instance, including null, without
		/// checks.
		/// </summary>
		private Resolution resolution = Resolution.DocumentResolution;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets resolution of the output image, when you convert the presentation to images. 
		/// Default is the source document resolution.
		/// </summary>
		/// <value>
		/// Resolution of the output image.
		/// </value>
		public Resolution Resolution
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return resolution;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				resolution = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to render text and images to separate cascading style sheets image files.
		/// </summary>
		/// <value>
		/// <c>true</c> to render text and images to separate cascading style sheets image files; otherwise, <c>false</c>.
		/// </value>
		public bool RenderToPureHtml
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return renderToPureHtml;
			}

			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				renderToPureHtml = value;
			}
		}

		#endregion
	}
}
