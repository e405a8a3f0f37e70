/*
 * Defines a fixed set of word-processing document formats as static instances, each with a numeric
 * id, a display name, a MIME type and a file extension. Lookups are handed to the shared base
 * class helpers. Callers reach a format through the static fields, by extension through
 * FromExtension, or by casting a file name string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats.Abstraction;
namespace GalnoRas.Editor.Formats
{
	[ComVisible(false)]
	public partial class WordProcessingFormats : DocumentFormatBase
	{
		/// <summary>
		/// Ids run from 1 to 11 in declaration order. Doc and Dot share the same MIME type, so the
		/// MIME type alone does not tell them apart.
		/// </summary>
		public static readonly WordProcessingFormats Doc = new WordProcessingFormats(1, "MS Word 97-2007 Binary File Format (DOC)", "application/msword", "doc");

		public static readonly WordProcessingFormats Docx = new WordProcessingFormats(2, "Office Open XML WordProcessingML Macro-Free Document (DOCX)", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "docx");

		public static readonly WordProcessingFormats Dot = new WordProcessingFormats(3, "MS Word 97-2007 Template (DOT)", "application/msword", "dot");

		public static readonly WordProcessingFormats Docm = new WordProcessingFormats(4, "Office Open XML WordProcessingML Macro-Enabled Document (DOCM)", "application/vnd.ms-word.document.macroEnabled.12", "docm");

		public static readonly WordProcessingFormats Dotx = new WordProcessingFormats(5, "Office Open XML WordprocessingML Macro-Free Template (DOTX)", "application/vnd.openxmlformats-officedocument.wordprocessingml.template", "dotx");

		public static readonly WordProcessingFormats Dotm = new WordProcessingFormats(6, "Office Open XML WordprocessingML Macro-Enabled Template (DOTM)", "application/vnd.ms-word.template.macroEnabled.12", "dotm");

		/// <summary>
		/// FlatOpc and WordML both carry "xml" and "application/xml", so neither the extension nor
		/// the MIME type separates these two formats.
		/// </summary>
		public static readonly WordProcessingFormats FlatOpc = new WordProcessingFormats(7, "Office Open XML WordprocessingML flat XML", "application/xml", "xml");

		public static readonly WordProcessingFormats Rtf = new WordProcessingFormats(8, "Rich Text Format (RTF)", "application/rtf", "rtf");

		public static readonly WordProcessingFormats Odt = new WordProcessingFormats(9, "Open Document Format Text Document (ODT)", "application/vnd.oasis.opendocument.text", "odt");

		public static readonly WordProcessingFormats Ott = new WordProcessingFormats(10, "Open Document Format Text Document Template (OTT)", "application/vnd.oasis.opendocument.text-template", "ott");

		public static readonly WordProcessingFormats WordML = new WordProcessingFormats(11, "Microsoft Office Word 2003 XML Format", "application/xml", "xml");

		public static IEnumerable<WordProcessingFormats> All => FormatFamilyBase.GetAll<WordProcessingFormats>();

		public static WordProcessingFormats FromExtension(string extension)
		{
			return DocumentFormatBase.FromExtension<WordProcessingFormats>(extension);
		}

		/// <summary>
		/// Accepts either a file name or a bare extension and rejects null before splitting, so a
		/// null string never reaches Split.
		/// </summary>
		public static explicit operator WordProcessingFormats(string extension)
		{
			if (extension == null)
			{
				throw new ArgumentNullException("extension");
			}
			// Only the text after the last dot is looked up. For example, "report.v2.docx" yields
			// "docx", ".rtf" yields "rtf", and a string with no dot is passed through whole.
			return DocumentFormatBase.FromExtension<WordProcessingFormats>(extension.Split('.').Last());
		}
	}
}
