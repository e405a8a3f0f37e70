using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Options
{
	/// <summary>
	/// Represents logger interface.
	/// </summary>
	[ComVisible(false)]
	public interface ILogger
	{
		/// <summary>
		/// Saves error messages which could be used for improvement of the product features.
		/// Do not save private data!!!
		/// </summary>
		void Error(string message);

		/// <summary>
		/// Saves trace information which could be used for improvement of the product features.
		/// Do not save private data!!!
		/// </summary>
		void Trace(string message);

		/// <summary>
		/// Saves warning information which could be used for improvement of the product features.
		/// Do not save private data!!!
		/// </summary>
		void Warning(string message);
	}
}
