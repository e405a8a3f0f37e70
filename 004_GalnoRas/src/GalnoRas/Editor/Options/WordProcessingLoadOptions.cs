using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Contains information for WordProcessing loading.
    /// </summary>
    [ComVisibleAttribute(false)]
	public sealed class WordProcessingLoadOptions : ILoadOptions
	{
        /// <summary>
        /// Gets or sets password for WordProcessing loading.
        /// </summary>
		public string Password { get; set; }
	}
}
