/*
 * Abstract base that extends ResultBuilderFactory and makes each derived highlighter supply its
 * own highlight result and output formatter.
 */
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Exceptions;
using GalnoRas.Search.Options;
using GalnoRas.Search.QueryParser;
using GalnoRas.Search.Results;
using GalnoRas.Search.Scaling;

namespace GalnoRas.Search.Highlighters
{
	/// <summary>
	/// Represents the base class for result highlighters.
	/// </summary>
    [ComVisible(false)]
    public abstract class Highlighter : ResultBuilderFactory
	{
		/// <summary>
		/// Internal abstract members mean only types in this assembly can derive from Highlighter.
		/// </summary>
		internal abstract DocumentSource3 CreateHighlightResult();

		internal abstract SearchOutputSettings CreateFormatter();
	}
}
