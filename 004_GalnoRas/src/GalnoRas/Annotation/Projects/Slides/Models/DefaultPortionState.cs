/*
 * Records one text portion of a slide paragraph: its text, colors, line and fill type codes, font
 * settings and an optional Url string. Values are only stored. Nullable ints and floats keep an
 * unset value apart from 0, while FontBold and FontItalic read false when unset.
 */
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Slides.Models
{
	[Serializable]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class DefaultPortionState
	{
		private string _portionText;

		private int? _fontColor;

		private int? _highlightColor;

		/// <summary>
		/// Strikeout, underline and fill kinds are plain int codes, and this class gives them no
		/// meaning.
		/// </summary>
		private int? _strikeoutType;

		private int? _underlineType;

		private int? _fillType;

		private bool _fontBold;

		private bool _fontItalic;

		private float? _fontHeight;

		private float? _spacing;

		private string _fontFamily;

		private string _url;

		[XmlElement]
		public string PortionText
		{
			get
			{
				return _portionText;
			}
			set
			{
				_portionText = value;
			}
		}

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
		public int? HighlightColor
		{
			get
			{
				return _highlightColor;
			}
			set
			{
				_highlightColor = value;
			}
		}

		[XmlElement]
		public int? StrikeoutType
		{
			get
			{
				return _strikeoutType;
			}
			set
			{
				_strikeoutType = value;
			}
		}

		[XmlElement]
		public int? UnderlineType
		{
			get
			{
				return _underlineType;
			}
			set
			{
				_underlineType = value;
			}
		}

		[XmlElement]
		public int? FillType
		{
			get
			{
				return _fillType;
			}
			set
			{
				_fillType = value;
			}
		}

		[XmlElement]
		public bool FontBold
		{
			get
			{
				return _fontBold;
			}
			set
			{
				_fontBold = value;
			}
		}

		[XmlElement]
		public bool FontItalic
		{
			get
			{
				return _fontItalic;
			}
			set
			{
				_fontItalic = value;
			}
		}

		/// <summary>
		/// FontHeight and Spacing are nullable floats, and their units are not defined here.
		/// </summary>
		[XmlElement]
		public float? FontHeight
		{
			get
			{
				return _fontHeight;
			}
			set
			{
				_fontHeight = value;
			}
		}

		[XmlElement]
		public float? Spacing
		{
			get
			{
				return _spacing;
			}
			set
			{
				_spacing = value;
			}
		}

		[XmlElement]
		public string FontFamily
		{
			get
			{
				return _fontFamily;
			}
			set
			{
				_fontFamily = value;
			}
		}

		/// <summary>
		/// Url is serialized like the other properties, and XmlSerializer leaves a null Url out of
		/// the XML.
		/// </summary>
		[XmlElement]
		public string Url
		{
			get
			{
				return _url;
			}
			set
			{
				_url = value;
			}
		}
	}
}
