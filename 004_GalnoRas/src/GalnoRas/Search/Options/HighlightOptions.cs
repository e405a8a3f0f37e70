using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Results;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Represents the document highlighting options.
	/// </summary>
	[ComVisible(false)]
	public class HighlightOptions : TextOptions
	{
		/// <summary>
		/// Defaults are 7 terms before, 7 after and 21 in total, with inline styles on, color (255,
		/// 216, 0) and empty tags.
		/// </summary>
		private int termsBefore = 7;

		private int termsAfter = 7;

		private int termsTotal = 21;

		private bool useInlineStyles = true;

		private Color highlightColor = new Color(255, 216, 0);

		private string termHighlightStartTag = string.Empty;

		private string termHighlightEndTag = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GalnoRas.Search.Options.HighlightOptions" /> class.
		/// </summary>
		public HighlightOptions()
		{
		}

		/// <summary>
		/// The base class reads its part first, matching Serialize, where base.Serialize writes
		/// first.
		/// </summary>
		internal HighlightOptions(Stream stream)
			: base(stream)
		{
			// Fields are assigned directly, so values from a stream bypass ValidateRange.
			termsBefore = BinarySerializer.ReadVarInt(stream);
			termsAfter = BinarySerializer.ReadVarInt(stream);
			termsTotal = BinarySerializer.ReadVarInt(stream);
			useInlineStyles = BinarySerializer.ReadBool(stream);
			highlightColor = new Color(stream);
			termHighlightStartTag = BinarySerializer.ReadString(stream);
			termHighlightEndTag = BinarySerializer.ReadString(stream);
		}

		/// <summary>
		/// Gets or sets a number of words that will be displayed before term.
		/// </summary>
		/// <exception cref="T:System.ArgumentOutOfRangeException">The value is out of range.</exception>
		/// <value>
		/// The number of words that will be displayed before term.
		/// </value>
		public int TermsBefore
		{
			get
			{
				return termsBefore;
			}
			set
			{
				// Validation is skipped when the value is unchanged. Re-assigning the current
				// value therefore never throws, even one loaded from a stream.
				if (termsBefore != value)
				{
					ValidateRange("TermsBefore", value);
				}
				termsBefore = value;
			}
		}

		/// <summary>
		/// Gets or sets a number of words that will be displayed after term.
		/// </summary>
		/// <exception cref="T:System.ArgumentOutOfRangeException">The value is out of range.</exception>
		/// <value>
		/// The number of words that will be displayed after term.
		/// </value>
		public int TermsAfter
		{
			get
			{
				return termsAfter;
			}
			set
			{
				if (termsAfter != value)
				{
					ValidateRange("TermsAfter", value);
				}
				termsAfter = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of words that will be displayed in highlighted text.
		/// </summary>
		/// <exception cref="T:System.ArgumentOutOfRangeException">The value is out of range.</exception>
		/// <value>
		/// The number of words that will be displayed in highlighted text.
		/// </value>
		public int TermsTotal
		{
			get
			{
				return termsTotal;
			}
			set
			{
				if (termsTotal != value)
				{
					ValidateRange("TermsTotal", value);
				}
				termsTotal = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether inline styles will be used to highlight found terms.
		/// </summary>
		/// <value>
		///   <strong>true</strong> to use inline styles; <strong>false</strong> to use plain text.</value>
		public bool UseInlineStyles
		{
			get
			{
				return useInlineStyles;
			}
			set
			{
				useInlineStyles = value;
			}
		}

		/// <summary>
		/// Gets or sets the highlight color. This property is used when <strong>UseInlineStyles</strong> property is set to <strong>true</strong>.
		/// </summary>
		public Color HighlightColor
		{
			get
			{
				return highlightColor;
			}
			set
			{
				// Rejecting null lets Serialize call highlightColor.Write without a check.
				if (value == null)
				{
					throw new ArgumentNullException("value", "The highlight color value cannot be null.");
				}
				highlightColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the HTML tag that highlights found terms.
		/// </summary>
		public string TermHighlightStartTag
		{
			get
			{
				return termHighlightStartTag;
			}
			set
			{
				// Empty tags are allowed but null is not, since Serialize writes the tags with the
				// non-nullable string writer.
				if (value == null)
				{
					throw new ArgumentNullException("value", "The term highlight start tag cannot be null.");
				}
				termHighlightStartTag = value;
			}
		}

		/// <summary>
		/// Gets or sets the HTML tag that terminates found terms highlighting.
		/// </summary>
		public string TermHighlightEndTag
		{
			get
			{
				return termHighlightEndTag;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "The term highlight end tag cannot be null.");
				}
				termHighlightEndTag = value;
			}
		}

		internal override void Serialize(Stream stream)
		{
			base.Serialize(stream);
			BinarySerializer.WriteVarInt(termsBefore, stream);
			BinarySerializer.WriteVarInt(termsAfter, stream);
			BinarySerializer.WriteVarInt(termsTotal, stream);
			BinarySerializer.Write(useInlineStyles, stream);
			highlightColor.Write(stream);
			BinarySerializer.Write(termHighlightStartTag, stream);
			BinarySerializer.Write(termHighlightEndTag, stream);
		}

		/// <summary>
		/// The range 0 to 10000 is inclusive. For example, 10000 passes, while -1 and 10001 throw
		/// ArgumentOutOfRangeException naming the property.
		/// </summary>
		private void ValidateRange(string propertyName, int value)
		{
			if (value < 0 || value > 10000)
			{
				string message = string.Format(CultureInfo.InvariantCulture, "The value must be in the range from {0} to {1}.", 0, 10000);
				throw new ArgumentOutOfRangeException(propertyName, message);
			}
		}
	}
}
