using System;

namespace GalnoRas.Assembly
{
	/// <summary>
	/// Represents options that control how to assembly a document.
	/// </summary>
	[Flags]
	public enum DocumentAssemblyOptions
	{
		/// <summary>
		/// Options are not set.
		/// </summary>
		/// <remarks>
		/// Use this member to save only data and ignore all other controls in a document.
		/// </remarks>
		None = 0,

		/// <summary>
		/// Option value indicates that an exception should not be thrown 
		/// when there is not a matching object member in a data source 
		/// or the value of the object member is not set.
		/// </summary>
		AllowMissingMembers = 1 << 0,

		/// <summary>
		/// Option value indicates that fields and formulas should be updated after 
		/// saving a document.
		/// </summary>
		/// <remarks>
		/// Use this option to control whether to update fields and formulas after saving a document to the output format.
		/// This option applies to Word processing, Excel spreadsheet, PowerPoint presentation and Web pages (HTML) documents.
		/// </remarks>
		UpdateFieldsAndFormulas = 1 << 1,

		/// <summary>
		/// Option value indicates that if a paragraph doesn't have attached any objects as a result of running controls 
		/// in the paragraph, the paragraph should be deleted.
		/// </summary>
		/// <remarks>
		/// Use this option to control whether to remove empty paragraphs from Word processing documents 
		/// if the paragraphs don't have attached any objects as a result of running controls in the paragraphs.
		/// <para/>
		/// Use this option to control whether to remove empty paragraphs from spreadsheet documents 
		/// if the paragraphs don't have attached any objects as a result of running controls in the paragraphs.
		/// <para/>
		/// Use this option to control whether to remove empty slides, text boxes, bullets and series 
		/// from presentation documents if the paragraphs don't have attached any objects as a result of running controls 
		/// in the paragraphs.
		/// <para/>
		/// This option is not applicable to email documents because email documents is a placeholder for text content or table content
		/// rather than a complete document.
		/// </remarks>
		RemoveEmptyParagraphs = 1 << 2,

		/// <summary>
		/// Option value indicates that error messages that occur during successful running control directives in ASPOSE tags 
		/// should be inserted into a generated document at places where controls are located in a template document.
		/// </summary>
		InlineErrorMessages = 1 << 3,

		/// <summary>
		/// Option value indicates that Spreadsheet data types should be used to set cell values in a generated spreadsheet document.
		/// </summary>
		UseSpreadsheetDataTypes = 1 << 4
	}
}
