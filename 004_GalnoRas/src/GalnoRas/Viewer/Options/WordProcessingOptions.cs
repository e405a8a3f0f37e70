using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	/// <summary>
	/// There is no constructor, so the flags start as false and the margins as null.
	/// </summary>
	[ComVisible(false)]
	public class WordProcessingOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PageSize pageSize;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool renderTrackedChanges;

		/// <summary>
		/// The margins are nullable, so null is kept separate from 0 and is passed through as null
		/// by Clone.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float? leftMargin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float? rightMargin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float? topMargin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private float? bottomMargin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool enableOpenTypeFeatures;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool unlinkTableOfContents;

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
		//     Gets or sets a value indicating whether changes in the document are tracked for
		//     each paragraph and run. This mode stores information about which changes were
		//     accepted and which were rejected.
		//
		// 값:
		//     If set to true render tracked changes. Default value = false.
		public bool RenderTrackedChanges
		{
			get
			{
				return renderTrackedChanges;
			}
			set
			{
				renderTrackedChanges = value;
			}
		}

		//
		// 요약:
		//     Gets or sets the left page margin.
		//
		// 값:
		//     Left margins.
		public float? LeftMargin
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
		//     Right margins.
		public float? RightMargin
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
		//     Top margins.
		public float? TopMargin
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
		//     Bottom page margin.
		public float? BottomMargin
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

		//
		// 요약:
		//     Gets or sets rendering of OpenType features.
		//
		// 값:
		//     Enable OpenType features rendering.
		public bool EnableOpenTypeFeatures
		{
			get
			{
				return enableOpenTypeFeatures;
			}
			set
			{
				enableOpenTypeFeatures = value;
			}
		}

		//
		// 요약:
		//     If true don't update 'toc' field before render. Default value = false.
		public bool UnlinkTableOfContents
		{
			get
			{
				return unlinkTableOfContents;
			}
			set
			{
				unlinkTableOfContents = value;
			}
		}

		/// <summary>
		/// Copies all eight settings. A new setting must be added here and to IsDifferentFrom.
		/// </summary>
		internal WordProcessingOptions Clone()
		{
			return new WordProcessingOptions
			{
				BottomMargin = BottomMargin,
				LeftMargin = LeftMargin,
				RenderTrackedChanges = RenderTrackedChanges,
				RightMargin = RightMargin,
				TopMargin = TopMargin,
				EnableOpenTypeFeatures = EnableOpenTypeFeatures,
				PageSize = PageSize,
				UnlinkTableOfContents = UnlinkTableOfContents
			};
		}

		internal bool IsDifferentFrom(WordProcessingOptions options)
		{
			// Lifted equality on float? treats two nulls as equal and treats null against any
			// number, even 0, as different. UnlinkTableOfContents is compared last, in the return,
			// so a change to any one of the eight settings gives true. options must not be null.
			if (options.TopMargin == TopMargin && options.BottomMargin == BottomMargin && options.LeftMargin == LeftMargin && options.RightMargin == RightMargin && options.RenderTrackedChanges == RenderTrackedChanges && options.EnableOpenTypeFeatures == EnableOpenTypeFeatures && options.PageSize == PageSize)
			{
				return options.UnlinkTableOfContents != UnlinkTableOfContents;
			}
			return true;
		}
	}
}
