using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Presentation 
{
	/// <summary>Shape settings</summary>
	[ComVisible(false)]
	public sealed class PresentationShapeSettings : OfficeShapeSettings 
	{
		/// <summary>
		/// Both options default to false. This class only stores them and applies neither.
		/// </summary>
		private bool isLocked;
		private bool protectWithUnreadableCharacters;

		/// <summary>Gets and sets value determining whether shape is locked</summary>
		public bool IsLocked 
		{
			get { return isLocked; }
			set { isLocked = value; }
		}

		/// <summary>Gets and sets value determining whether text is protected by replacing of text symbols with random Unicode symbols in a such way that readers could not detect them</summary>
		public bool ProtectWithUnreadableCharacters 
		{
			get { return protectWithUnreadableCharacters; }
			set { protectWithUnreadableCharacters = value; }
		}
	}
}
