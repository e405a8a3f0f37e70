using System;
using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides data for the CellFormatting event.
	/// </summary>
	public class CellFormatEventArgs : EventArgs
	{
		/// <summary>
		/// Every list is passed by reference; a handler changes formatting by editing these lists
		/// rather than replacing them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayList sources;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayList styles;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayList fonts;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayList fontColors;

		/// <summary>
		/// The four lists are kept as given and not copied.
		/// </summary>
		internal CellFormatEventArgs(ArrayList sources, ArrayList styles, ArrayList fonts, ArrayList fontColors)
		{
			this.sources = sources;
			this.styles = styles;
			this.fonts = fonts;
			this.fontColors = fontColors;
		}

		/// <summary>
		/// Returns reference of sources of a range.
		/// </summary>
		public ArrayList Sources
		{
			get
			{
				return sources;
			}
		}

		/// <summary>
		/// Returns reference of styles of a range.
		/// </summary>
		public ArrayList Style
		{
			get
			{
				return styles;
			}
		}

		/// <summary>
		/// Returns reference of fonts of a range.
		/// </summary>
		public ArrayList Font
		{
			get
			{
				return fonts;
			}
		}

		/// <summary>
		/// Returns reference of fonts' colors of a range.
		/// </summary>
		public ArrayList FontColor
		{
			get
			{
				return fontColors;
			}
		}
	}
}
