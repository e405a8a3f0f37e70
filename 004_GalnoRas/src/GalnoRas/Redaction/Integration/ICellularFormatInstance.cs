using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Integration
{
	/// <summary>
	/// Provides methods to work with document in cellular format.
	/// </summary>
	[ComVisible(false)]
	public interface ICellularFormatInstance
	{
		/// <summary>
		/// Returns index of spread sheet by its name.
		/// </summary>
		/// <param name="sheetName">The sheet name.</param>
		int GetSheetIndex(string sheetName);

		/// <summary>
		/// Replaces text in specific column of spread sheet by regular expression to the replacement text.
		/// </summary>
		/// <param name="regularExpression">The regular expression used to find text(s) for redaction in the whole document.</param>
		/// <param name="replacement">The replacement inserted into the place of the original text.</param>
		/// <param name="column">The column index to find text.</param>
		/// <param name="sheet">The sheet index where changes are applied.</param>
		RedactionResult ReplaceInColumn(Regex regularExpression, string replacement, int column, int sheet);

		/// <summary>
		/// Replaces text in specific column of current spread sheet by regular expression to the replacement text.
		/// </summary>
		/// <param name="regularExpression">The regular expression used to find text(s) for redaction in the whole document.</param>
		/// <param name="replacement">The replacement inserted into the place of the original text.</param>
		/// <param name="column">The column index to find text.</param>
		RedactionResult ReplaceInColumn(Regex regularExpression, string replacement, int column);
	}
}
