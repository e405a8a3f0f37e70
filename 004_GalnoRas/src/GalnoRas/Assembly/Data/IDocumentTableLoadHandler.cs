namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Provides the basic functionality for the user-defined handler.
	/// </summary>
	public interface IDocumentTableLoadHandler
	{
		/// <summary>
		/// Handles the event raised when a data table is loaded from a file.
		/// </summary>
		/// <param name="args">Arguments of the subscribed event.</param>
		void Handle(DocumentTableLoadArgs args);
	}
}
