/*
 * Records one slide paragraph's state as a serializable record: its text, the states of its
 * portions, a replacement text, and layout settings such as alignment, indents, margins and
 * spacing. Nullable settings tell an unset value apart from 0, while the four bool flags read
 * false when unset. Instances sit in DefaultShapeState.ParagraphStates.
 */
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Slides.Models
{
	[Serializable]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class DefaultParagraphState
	{
		private string _paragraphText;

		/// <summary>
		/// The setter stores the array reference without copying it, so later changes to a
		/// passed-in array show here.
		/// </summary>
		private DefaultPortionState[] _portionState;

		/// <summary>
		/// AfterReplaceText is stored beside ParagraphText, but nothing in this class relates the
		/// two.
		/// </summary>
		private string _afterReplaceText;

		private int? _textAligment;

		private float? _tabSize;

		private short? _depth;

		private bool _eastAsianLineBreak;

		private int? _fontAlignment;

		private bool _hangingPunctuation;

		private float? _indent;

		private bool _latinLineBreak;

		private float? _marginLeft;

		private float? _marginRight;

		private bool _rightToLeft;

		private float? _spaceAfter;

		private float? _spaceBefore;

		private float? _spaceWithin;

		[XmlElement]
		public string ParagraphText
		{
			get
			{
				return _paragraphText;
			}
			set
			{
				_paragraphText = value;
			}
		}

		/// <summary>
		/// XmlElement on an array writes each portion as its own PortionState element with no
		/// wrapper, unlike the XmlArray used for ParagraphStates.
		/// </summary>
		[XmlElement]
		public DefaultPortionState[] PortionState
		{
			get
			{
				return _portionState;
			}
			set
			{
				_portionState = value;
			}
		}

		[XmlElement]
		public string AfterReplaceText
		{
			get
			{
				return _afterReplaceText;
			}
			set
			{
				_afterReplaceText = value;
			}
		}

		/// <summary>
		/// The element name follows the property name as spelled, TextAligment, so changing the
		/// spelling breaks XML saved before.
		/// </summary>
		[XmlElement]
		public int? TextAligment
		{
			get
			{
				return _textAligment;
			}
			set
			{
				_textAligment = value;
			}
		}

		[XmlElement]
		public float? TabSize
		{
			get
			{
				return _tabSize;
			}
			set
			{
				_tabSize = value;
			}
		}

		[XmlElement]
		public short? Depth
		{
			get
			{
				return _depth;
			}
			set
			{
				_depth = value;
			}
		}

		[XmlElement]
		public bool EastAsianLineBreak
		{
			get
			{
				return _eastAsianLineBreak;
			}
			set
			{
				_eastAsianLineBreak = value;
			}
		}

		/// <summary>
		/// Alignment values are kept as plain ints, and this class gives them no meaning.
		/// </summary>
		[XmlElement]
		public int? FontAlignment
		{
			get
			{
				return _fontAlignment;
			}
			set
			{
				_fontAlignment = value;
			}
		}

		[XmlElement]
		public bool HangingPunctuation
		{
			get
			{
				return _hangingPunctuation;
			}
			set
			{
				_hangingPunctuation = value;
			}
		}

		[XmlElement]
		public float? Indent
		{
			get
			{
				return _indent;
			}
			set
			{
				_indent = value;
			}
		}

		[XmlElement]
		public bool LatinLineBreak
		{
			get
			{
				return _latinLineBreak;
			}
			set
			{
				_latinLineBreak = value;
			}
		}

		[XmlElement]
		public float? MarginLeft
		{
			get
			{
				return _marginLeft;
			}
			set
			{
				_marginLeft = value;
			}
		}

		[XmlElement]
		public float? MarginRight
		{
			get
			{
				return _marginRight;
			}
			set
			{
				_marginRight = value;
			}
		}

		[XmlElement]
		public bool RightToLeft
		{
			get
			{
				return _rightToLeft;
			}
			set
			{
				_rightToLeft = value;
			}
		}

		[XmlElement]
		public float? SpaceAfter
		{
			get
			{
				return _spaceAfter;
			}
			set
			{
				_spaceAfter = value;
			}
		}

		[XmlElement]
		public float? SpaceBefore
		{
			get
			{
				return _spaceBefore;
			}
			set
			{
				_spaceBefore = value;
			}
		}

		/// <summary>
		/// SpaceAfter, SpaceBefore and SpaceWithin are separate nullable floats, so any of them can
		/// be left unset.
		/// </summary>
		[XmlElement]
		public float? SpaceWithin
		{
			get
			{
				return _spaceWithin;
			}
			set
			{
				_spaceWithin = value;
			}
		}
	}
}
