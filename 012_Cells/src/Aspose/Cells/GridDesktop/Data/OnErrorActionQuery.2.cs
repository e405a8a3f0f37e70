/*
 * Holds one settable error-action choice, an OnErrorActionType value read and written through
 * OnErrorAction.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class OnErrorActionQuery
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OnErrorActionType onErrorAction;

		public OnErrorActionType OnErrorAction
		{
			get
			{
				return onErrorAction;
			}
			set
			{
				onErrorAction = value;
			}
		}
	}
}
