using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents
{
	/// <summary>
	/// Represents values of shape name and alternate text fields.
	/// </summary>
	[ComVisible(false)]
	public class OfficeShapeSettings : SettingsBase
	{
		/// <summary>
		/// Both values are stored exactly as given; neither setter checks for null or empty
		/// strings.
		/// </summary>
		private string name;

		private string alternativeText;

		/// <summary>
		/// Gets or sets the shape name.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Gets or sets the shape alternate text.
		/// </summary>
		public string AlternativeText
		{
			get
			{
				return alternativeText;
			}
			set
			{
				alternativeText = value;
			}
		}
	}
}
