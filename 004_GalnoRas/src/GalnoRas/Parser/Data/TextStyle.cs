using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents a style of text.
	/// </summary>
	[ComVisible(false)]
	public sealed class TextStyle
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextStyle"/> class.
		/// </summary>
		/// <param name="name">The name of style.</param>
		/// <param name="fontName">The name of font.</param>
		/// <param name="fontSize">The size of font.</param>
		/// <param name="isBold"><c>true</c> if text is bold.</param>
		/// <param name="isItalic"><c>true</c> if text is italic.</param>
		public TextStyle(string name, string fontName, double fontSize, bool isBold, bool isItalic)
		{
			// Null names become empty strings, so Name and FontName are never null.
			Name = name ?? (string.Empty);
			FontName = fontName ?? (string.Empty);
			// Font size is stored as given with no range check, so zero or negative values pass
			// through.
			FontSize = fontSize;
			IsBold = isBold;
			IsItalic = isItalic;
		}

		/// <summary>
		/// Gets the name of style.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the name of font.
		/// </summary>
		public string FontName { get; private set; }

		/// <summary>
		/// Gets the size of font.
		/// </summary>
		public double FontSize { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is bold.
		/// </summary>
		public bool IsBold { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is italic.
		/// </summary>
		public bool IsItalic { get; private set; }
	}
}
