using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	[ComVisible(false)]
	public class WebDocumentOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PageSize pageSize;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float leftMargin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float rightMargin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float topMargin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float bottomMargin;

		//
		// 요약:
		//     Gets or sets the size of the pages to convert to.
		//
		// 값:
		//     Page size.
		public PageSize PageSize
		{
			get
			{
				return pageSize;
			}
			set
			{
				pageSize = value;
			}
		}

		//
		// 요약:
		//     Gets or sets the left page margin.
		//
		// 값:
		//     Left page margin. Default value = 5.
		public float LeftMargin
		{
			get
			{
				return leftMargin;
			}
			set
			{
				leftMargin = value;
			}
		}

		//
		// 요약:
		//     Gets or sets the right page margin.
		//
		// 값:
		//     Right page margin. Default value = 5.
		public float RightMargin
		{
			get
			{
				return rightMargin;
			}
			set
			{
				rightMargin = value;
			}
		}

		//
		// 요약:
		//     Gets or sets the top page margin.
		//
		// 값:
		//     Top page margin. Default value = 72.
		public float TopMargin
		{
			get
			{
				return topMargin;
			}
			set
			{
				topMargin = value;
			}
		}

		//
		// 요약:
		//     Gets or sets the bottom page margin.
		//
		// 값:
		//     Bottom page margin. Default value = 72.
		public float BottomMargin
		{
			get
			{
				return bottomMargin;
			}
			set
			{
				bottomMargin = value;
			}
		}

		/// <summary>
		/// The default margins are 5 on the left and right and 72 on the top and bottom. PageSize
		/// keeps the default value of its type.
		/// </summary>
		public WebDocumentOptions()
		{
			LeftMargin = 5f;
			RightMargin = 5f;
			TopMargin = 72f;
			BottomMargin = 72f;
		}

		/// <summary>
		/// Copies all five settings. A new setting must be added here and to IsDifferentFrom, or
		/// copies will lose it and comparisons will miss it.
		/// </summary>
		internal WebDocumentOptions Clone()
		{
			return new WebDocumentOptions
			{
				BottomMargin = BottomMargin,
				LeftMargin = LeftMargin,
				RightMargin = RightMargin,
				TopMargin = TopMargin,
				PageSize = PageSize
			};
		}

		internal bool IsDifferentFrom(WebDocumentOptions options)
		{
			// options must not be null. Margins are floats compared with exact equality, so 5f and
			// 5.0001f count as different.
			if (options.TopMargin != TopMargin || options.BottomMargin != BottomMargin || options.LeftMargin != LeftMargin || options.RightMargin != RightMargin || options.PageSize != PageSize)
			{
				return true;
			}
			return false;
		}
	}
}
