using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// Figure-only rendering starts off and FigureWidth starts at 100. Neither property checks its
	/// range.
	/// </summary>
	[ComVisible(false)]
	public class VisioRenderingOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool renderFiguresOnly;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int figureWidth;

		//
		// 요약:
		//     Get or set figures only rendering.
		public bool RenderFiguresOnly
		{
			get
			{
				return renderFiguresOnly;
			}
			set
			{
				renderFiguresOnly = value;
			}
		}

		//
		// 요약:
		//     Get or set figure width.
		public int FigureWidth
		{
			get
			{
				return figureWidth;
			}
			set
			{
				figureWidth = value;
			}
		}

		//
		// 요약:
		//     Initializes a new instance of the VisioRenderingOptions class.
		public VisioRenderingOptions()
		{
			FigureWidth = 100;
		}
	}
}
