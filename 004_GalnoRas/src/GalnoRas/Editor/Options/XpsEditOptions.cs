using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Options
{
	/// <summary>
	/// The options for editing XPS. Used to convert to HTML.
	/// </summary>
	[Obsolete("The Xps edit is deprecated and will be removed after version 24.9")]
	[ComVisible(false)]
	public sealed class XpsEditOptions : FixedLayoutEditOptionsBase
    {
	    /// <summary>
	    /// This is the only constructor, so callers must choose pagination explicitly.
	    /// EnablePagination itself comes from the base class.
	    /// </summary>
	    public XpsEditOptions(bool enablePagination)
	    {
		    EnablePagination = enablePagination;
	    }
	}
}
