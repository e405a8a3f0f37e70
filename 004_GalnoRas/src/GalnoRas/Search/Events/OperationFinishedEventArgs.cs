/*
 * Reports that an operation has ended, with its OperationType and a message, on top of the
 * identifier, indexing path and status passed to the base class. Both values are set once in the
 * constructor through private setters, so subscribers get a read-only record.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GalnoRas.Search;
using GalnoRas.Search.Common;

namespace GalnoRas.Search.Events
{
	[ComVisible(false)]
	public class OperationFinishedEventArgs : BaseIndexEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string D_message;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OperationType E_operationType;

		/// <summary>
		/// Unlike the sibling event args, the operation type comes before the guid in this
		/// parameter list.
		/// </summary>
		internal OperationFinishedEventArgs(OperationType operationType, Guid guid, string indexingPath, IndexStatus status, string message)
			: base(guid, indexingPath, status)
		{
			this.Message = message;
			this.OperationType = operationType;
		}

		/// <summary>
		/// Gets the message of the finished operation.
		/// </summary>
		public string Message
		{
			get { return this.D_message; }
			private set { this.D_message = value; }
		}

		/// <summary>
		/// Gets the operation type.
		/// </summary>
		public OperationType OperationType
		{
			get { return this.E_operationType; }
			private set { this.E_operationType = value; }
		}
	}
}
