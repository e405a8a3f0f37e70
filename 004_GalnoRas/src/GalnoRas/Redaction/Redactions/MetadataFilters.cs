using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Represents the filter to specify metadata items to work with.
	/// </summary>
	[ComVisible(false)]
	[Flags]
	public enum MetadataFilters
	{
		/// <summary>
		/// Matches none metadata properties. Allowed for only inherited classes.
		/// </summary>
		None = 0,

		/// <summary>
		/// Matches author metadata property of the document
		/// </summary>
		Author = 0x0000001,

		/// <summary>
		/// Matches category metadata property of the document
		/// </summary>
		Category = 0x0000002,

		/// <summary>
		/// Matches comments metadata property of the document
		/// </summary>
		Comments = 0x0000004,

		/// <summary>
		/// Matches company metadata property of the document
		/// </summary>
		Company = 0x0000008,

		/// <summary>
		/// Matches content status metadata property of the document
		/// </summary>
		ContentStatus = 0x0000010,

		/// <summary>
		/// Matches created time metadata property of the document
		/// </summary>
		CreatedTime = 0x0000020,

		/// <summary>
		/// Matches hyperlink base metadata property of the document
		/// </summary>
		HyperlinkBase = 0x0000040,

		/// <summary>
		/// Matches last printed metadata property of the document
		/// </summary>
		LastPrinted = 0x000080,

		/// <summary>
		/// Matches last saved by metadata property of the document
		/// </summary>
		LastSavedBy = 0x0000100,

		/// <summary>
		/// Matches last saved time metadata property of the document
		/// </summary>
		LastSavedTime = 0x0000400,

		/// <summary>
		/// Matches name of the application metadata property
		/// </summary>
		NameOfApplication = 0x000800,

		/// <summary>
		/// Matches manager metadata property of the document
		/// </summary>
		Manager = 0x0001000,

		/// <summary>
		/// Matches revision number metadata property of the document
		/// </summary>
		RevisionNumber = 0x0002000,

		/// <summary>
		/// Matches subject metadata property of the document
		/// </summary>
		Subject = 0x0004000,

		/// <summary>
		/// Matches template metadata property of the document
		/// </summary>
		Template = 0x0008000,

		/// <summary>
		/// Matches title metadata property of the document
		/// </summary>
		Title = 0x0010000,

		/// <summary>
		/// Matches total editing time metadata property of the document
		/// </summary>
		TotalEditingTime = 0x0020000,

		/// <summary>
		/// Matches version metadata property of the document
		/// </summary>
		Version = 0x0040000,

		/// <summary>
		/// Matches description metadata property of the document
		/// </summary>
		Description = 0x0080000,

		/// <summary>
		/// Matches keywords metadata property of the document
		/// </summary>
		Keywords = 0x0100000,

		/// <summary>
		/// Matches content type metadata property of the document
		/// </summary>
		ContentType = 0x0200000,

		/// <summary>
		/// Matches all metadata property of the document
		/// </summary>
		All = 0x7FFFFFFF,
	}
}
