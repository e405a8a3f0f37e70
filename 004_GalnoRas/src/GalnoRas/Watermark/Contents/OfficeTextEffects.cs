using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents
{
	/// <summary>
	/// Represents base abstract class for office text effect settings.
	/// </summary>
	[ComVisible(false)]
	public abstract class OfficeTextEffects : SettingsBase
	{
		private OfficeLineFormat lineFormat;

		/// <summary>
		/// Initializes this instance of OfficeTextEffects class.
		/// </summary>
		protected internal OfficeTextEffects()
		{
			// Each instance starts with its own outline settings object, but outlining stays off
			// until a caller sets Enabled.
			LineFormat = new OfficeLineFormat();
			LineFormat.Enabled = false;
		}

		/// <summary>
		/// Gets or sets the text outline effects settings.
		/// </summary>
		public OfficeLineFormat LineFormat
		{
			get
			{
				return lineFormat;
			}
			set
			{
				lineFormat = value;
			}
		}
	}
}
