/*
 * Holds default text formatting for PDF text as a plain serializable record: two colors, a font
 * name and size, and seven style flags. It has no logic, and each property only reads or writes
 * its field.
 */
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Pdf.Models
{
	[Serializable]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class PdfTextDefaultState
	{
		/// <summary>
		/// Colors are nullable ints, so an unset color stays distinct from a color value of 0; this
		/// class does not define the int encoding.
		/// </summary>
		private int? _fontColor;

		private int? _backgroundColor;

		private string _fontName;

		/// <summary>
		/// FontSize is a plain int, so an unset size reads as 0.
		/// </summary>
		private int _fontSize;

		private bool _isBold;

		private bool _isItalic;

		private bool _isUnderline;

		private bool _isStrikeout;

		private bool _isSubscript;

		private bool _isSquiggly;

		private bool _isSuperscript;

		/// <summary>
		/// XmlElement makes XmlSerializer use the property name as the element name, so renaming a
		/// property breaks reading XML saved earlier.
		/// </summary>
		[XmlElement]
		public int? FontColor
		{
			get
			{
				return _fontColor;
			}
			set
			{
				_fontColor = value;
			}
		}

		[XmlElement]
		public int? BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				_backgroundColor = value;
			}
		}

		[XmlElement]
		public string FontName
		{
			get
			{
				return _fontName;
			}
			set
			{
				_fontName = value;
			}
		}

		[XmlElement]
		public int FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				_fontSize = value;
			}
		}

		[XmlElement]
		public bool IsBold
		{
			get
			{
				return _isBold;
			}
			set
			{
				_isBold = value;
			}
		}

		[XmlElement]
		public bool IsItalic
		{
			get
			{
				return _isItalic;
			}
			set
			{
				_isItalic = value;
			}
		}

		[XmlElement]
		public bool IsUnderline
		{
			get
			{
				return _isUnderline;
			}
			set
			{
				_isUnderline = value;
			}
		}

		[XmlElement]
		public bool IsStrikeout
		{
			get
			{
				return _isStrikeout;
			}
			set
			{
				_isStrikeout = value;
			}
		}

		[XmlElement]
		public bool IsSubscript
		{
			get
			{
				return _isSubscript;
			}
			set
			{
				_isSubscript = value;
			}
		}

		[XmlElement]
		public bool IsSquiggly
		{
			get
			{
				return _isSquiggly;
			}
			set
			{
				_isSquiggly = value;
			}
		}

		/// <summary>
		/// Nothing here stops IsSuperscript and IsSubscript from both being true.
		/// </summary>
		[XmlElement]
		public bool IsSuperscript
		{
			get
			{
				return _isSuperscript;
			}
			set
			{
				_isSuperscript = value;
			}
		}
	}
}
