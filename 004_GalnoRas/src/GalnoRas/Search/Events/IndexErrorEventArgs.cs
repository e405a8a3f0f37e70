/*
 * Carries an indexing error's message and whether it is critical, alongside the identifier, path
 * and status held by the base class. Subscribers can only read both values.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	[ComVisible(false)]
	public class IndexErrorEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string M_message;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool E_isCritical;

		internal IndexErrorEventArgs(Guid guid, string indexingPath, IndexStatus status, string message, bool isCritical)
			: base(guid, indexingPath, status)
		{
			this.Message = message;
			this.SetIsCritical(isCritical);
		}

		/// <summary>
		/// Gets the error message.
		/// </summary>
		public string Message
		{
			get { return this.M_message; }
			private set { this.M_message = value; }
		}

		/// <summary>
		/// Gets whether the error is critical.
		/// </summary>
		public bool IsCritical
		{
			get { return this.E_isCritical; }
		}

		/// <summary>
		/// Internal, so only code inside the assembly can change criticality after construction.
		/// </summary>
		internal void SetIsCritical(bool isCritical)
		{
			this.E_isCritical = isCritical;
		}
	}
}
