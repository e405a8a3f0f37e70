using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	/// <summary>
	/// Provides a base class for event arguments of all events related to the 
	/// index operations such as IndexAdded, IndexRemoved, IndexClosed.
	/// </summary>
	[ComVisible(false)]
	public class BaseIndexEventArgs : EventArgs
	{
#region Construction

		/// <summary>
		/// Constructs the BaseIndexEventArgs.
		/// </summary>
		/// <param name="id">Index Id</param>
		/// <param name="indexFolder">Index directory.</param>
		/// <param name="status">Index status.</param>
		internal BaseIndexEventArgs(Guid id, string indexFolder, IndexStatus status)
		{
			// Local time, taken when these arguments are created.
			_time = DateTime.Now;
			_indexId = id;
			_status = status;
			_indexFolder = indexFolder;
		}

#endregion

#region Public methods

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime _time;

		/// <summary>
		/// Time when operation started.
		/// </summary>
		public DateTime Time
		{
			get { return _time; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Guid _indexId;

		/// <summary>
		/// Index Id.
		/// </summary>
		public Guid IndexId
		{
			get { return _indexId; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _indexFolder;

		/// <summary>
		/// Index directory (full path).
		/// </summary>
		public string IndexFolder
		{
			get { return _indexFolder; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndexStatus _status;

		/// <summary>
		/// Index status.
		/// </summary>
		public IndexStatus Status
		{
			get { return _status; }
		}

#endregion

#region Internal methods

		/// <summary>
		/// Only the status can change after construction; the id, folder and time stay as created.
		/// </summary>
		internal void SetStatus(IndexStatus status)
		{
			_status = status;
		}

#endregion
	}
}
