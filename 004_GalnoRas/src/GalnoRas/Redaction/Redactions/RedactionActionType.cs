using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Redactions
{
	/// <summary>
	/// Represents the redaction action type.
	/// <para>Deleting action. Deletes an item from the document, e.g. text.</para>
	/// <para>Replacement action. Replaces an item in the document with another one, e.g. text.</para>
	/// <para>Cleanup action. Performs the different clean up actions in the document, e.g. correction, homogenizing, stripping etc.</para>
	/// </summary>
	[ComVisible(false)]
	public enum RedactionActionType
	{
		/// <summary>
		/// Replacement action. Replaces change in the document using a provided replacement.
		/// </summary>
		Replacement,

		/// <summary>
		/// Cleanup action. Automatically performs the necessary updates in the document removing the changes and covering the areas.
		/// </summary>
		Cleanup,

		/// <summary>
		/// Deleting action. Deletes an area in the document, e.g. text.
		/// </summary>
		Deletion,
	}
}
