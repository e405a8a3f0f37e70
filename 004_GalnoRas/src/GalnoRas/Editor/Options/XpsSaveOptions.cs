using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options
{
	/// <summary>
	/// The options for saving XPS.
	/// </summary>
	[ComVisible(false)]
	public sealed class XpsSaveOptions : ISaveOptions
    {
        /// <summary>
        /// Font embedding has no public property. Code inside this assembly reads and writes it
        /// only through the two methods below, and it stays null until set.
        /// </summary>
        FontEmbeddingOptions fontEmbedding;

        internal FontEmbeddingOptions GetFontEmbedding()
        {
            return fontEmbedding;
        }

        internal void SetFontEmbedding(FontEmbeddingOptions value)
        {
            fontEmbedding = value;
        }

	    /// <summary>
	    /// Defaults to false until a caller sets it.
	    /// </summary>
	    private bool optimizeMemoryUsage;
	    
	    /// <summary>
	    /// Gets or sets a value indicating whether to optimize memory usage during load or save operations.
	    /// </summary>
	    /// <remarks> When set to true, enables memory optimization to reduce RAM consumption, particularly beneficial
	    /// when processing documents containing images. Defaults to false for optimal performance.
	    /// </remarks>
	    public bool OptimizeMemoryUsage
	    {
		    get => this.optimizeMemoryUsage;
		    set => this.optimizeMemoryUsage = value;
	    }
    }
}
