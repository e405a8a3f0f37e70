using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Exceptions
{
	/// <summary>
	/// Represents error that caused by absence of the font given where the font is required.
	/// </summary>
	[ComVisible(false)]
	public class FontNotFoundException : WatermarkException
	{
		/// <summary>
		/// Never null. It is empty when no font name was given.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string fontName;
		/// <summary>
		///  <para>Constructor.</para>
		/// </summary>
		public FontNotFoundException()
		{
			fontName = string.Empty;
		}

		/// <summary>
		///  <para>Constructor.</para>
		/// </summary>
		/// <param name="fontName">Font not found name.</param>
		public FontNotFoundException(string fontName)
		{
			// A null name is stored as empty so FontName never returns null.
			this.fontName = (fontName ?? string.Empty);
		}

		/// <summary>
		///  <para>Font not found name.</para>
		/// </summary>
		public string FontName
		{
			get
			{
				return fontName;
			}
		}
	}
}
