using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Scaling.Events
{
	/// <summary>
	/// Contains event data the StatusChanged event
	/// </summary>
	[ComVisible(false)]
	public class StatusChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Only the hub creates these. Both statuses are fixed at construction and passed through
		/// unchecked, so they may be equal.
		/// </summary>
		internal StatusChangedEventArgs(SearchNetworkStatus oldStatus, SearchNetworkStatus newStatus)
		{
			this.OldStatus = oldStatus;
			this.NewStatus = newStatus;
		}

		/// <summary>
		/// Gets search network status before status changes.
		/// </summary>
		public SearchNetworkStatus OldStatus { get; private set; }

		/// <summary>
		/// Gets search network status after status changes.
		/// </summary>
		public SearchNetworkStatus NewStatus { get; private set; }
	}
}
