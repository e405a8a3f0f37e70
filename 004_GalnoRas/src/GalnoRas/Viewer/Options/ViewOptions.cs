using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
	//
	// 요약:
	//     Represents options for rendering different types of documents with pagination.
	//
	// 설명:
	//     The options.
	[ComVisible(false)]
	public abstract class ViewOptions : BaseViewOptions
	{
		//
		// 요약:
		//     Holds rotation for pages where the key is the page number (1..n).
		//
		// 설명:
		//     The page rotations.
		public readonly Dictionary<int, Rotation> PageRotations = new Dictionary<int, Rotation>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Watermark watermark;

		protected ViewOptions()
		{
		}

		//
		// 요약:
		//     Holds information about watermark
		//
		// 설명:
		//     The page watermark.
		public Watermark Watermark
		{
			get
			{
				return watermark;
			}
			set
			{
				watermark = value;
			}
		}

		//
		// 요약:
		//     Rotates specific page.
		//
		// 매개 변수:
		//   pageNumber:
		//     The page number.
		//
		//   rotation:
		//     Page rotation.
		public void RotatePage(int pageNumber, Rotation rotation)
		{
			// Page numbers start at 1, so zero and negative numbers throw.
			if (pageNumber <= 0)
			{
				throw new ArgumentOutOfRangeException("pageNumber", pageNumber, ErrorMessages.PositiveNumberExpected());
			}
			// Each page can be rotated only once through this method; a second call for the same
			// page throws rather than replacing the rotation. The readonly field fixes only the
			// dictionary reference, so PageRotations can still be edited directly.
			if (PageRotations.ContainsKey(pageNumber))
			{
				throw new ArgumentException(string.Format("Rotation for the page {0} already added.", pageNumber), "pageNumber");
			}
			PageRotations.Add(pageNumber, rotation);
		}
	}
}
