/*
 * Exposes an Aspose.Slides paragraph's alignment, indent, margins and line spacing as plain
 * properties that read from and write straight to the wrapped paragraph's ParagraphFormat, with
 * alignment carried as the enum member's name.
 */
using System;
using Aspose.Slides;
namespace GalnoRas.Comparison.Slides.Styles
{
	internal class ComparisonParagraphStyle : ComparisonStyleBase
	{
		private readonly IParagraph _paragraph;

		public string Alignment
		{
			get
			{
				return _paragraph.ParagraphFormat.Alignment.ToString();
			}
			set
			{
				// Enum.Parse expects a TextAlignment member name, such as the getter returns; any
				// other text makes Parse throw, so values round-trip between these getters and
				// setters.
				_paragraph.ParagraphFormat.Alignment = (TextAlignment)Enum.Parse(typeof(TextAlignment), value);
			}
		}

		public float Indent
		{
			get
			{
				return _paragraph.ParagraphFormat.Indent;
			}
			set
			{
				_paragraph.ParagraphFormat.Indent = value;
			}
		}

		public float MarginLeft
		{
			get
			{
				return _paragraph.ParagraphFormat.MarginLeft;
			}
			set
			{
				_paragraph.ParagraphFormat.MarginLeft = value;
			}
		}

		public float MarginRight
		{
			get
			{
				return _paragraph.ParagraphFormat.MarginRight;
			}
			set
			{
				_paragraph.ParagraphFormat.MarginRight = value;
			}
		}

		public float SpaceAfter
		{
			get
			{
				return _paragraph.ParagraphFormat.SpaceAfter;
			}
			set
			{
				_paragraph.ParagraphFormat.SpaceAfter = value;
			}
		}

		public float SpaceBefore
		{
			get
			{
				return _paragraph.ParagraphFormat.SpaceBefore;
			}
			set
			{
				_paragraph.ParagraphFormat.SpaceBefore = value;
			}
		}

		public float SpaceWithin
		{
			get
			{
				return _paragraph.ParagraphFormat.SpaceWithin;
			}
			set
			{
				_paragraph.ParagraphFormat.SpaceWithin = value;
			}
		}

		/// <summary>
		/// Only a reference to the paragraph is kept, so every setter changes the live paragraph.
		/// </summary>
		internal ComparisonParagraphStyle(IParagraph paragraph)
		{
			_paragraph = paragraph;
		}
	}
}
