/*
 * Collects subscribers for scaling-node notifications and lets internal code raise them. Each
 * public event has an internal Raise method that copies the delegate to a local and returns at
 * once when nobody is subscribed. Otherwise it builds the event data from its arguments and passes
 * it to one of the two InvokeEvent overloads. Those overloads call the handlers inside a try block
 * and send any exception they throw to the private Failed event, so it does not reach the caller.
 * Startup and Failed are private and can be changed only through the internal Add and Remove
 * methods.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Search.Scaling;

namespace GalnoRas.Search.Scaling.Events
{
	/// <summary>
	/// Represents a hub for scaling node events.
	/// </summary>
	[ComVisible(false)]
	public class NodeEventHub
	{
		/// <summary>
		/// Outside code cannot subscribe directly; AddStartupHandler and RemoveStartupHandler are
		/// the only way in, and RaiseStartup always passes EventArgs.Empty.
		/// </summary>
		private event EventHandler Startup;

		/// <summary>
		/// Receives the exception from any handler that throws inside InvokeEvent. With no
		/// subscriber here, that exception is simply discarded. A failure handler runs inside the
		/// catch block, so an exception it throws does propagate to whoever called the Raise
		/// method.
		/// </summary>
		private event Action<Exception> Failed;

		internal void AddStartupHandler(EventHandler handler)
		{
			this.Startup += handler;
		}

		internal void RemoveStartupHandler(EventHandler handler)
		{
			this.Startup -= handler;
		}

		internal void AddFailureHandler(Action<Exception> handler)
		{
			this.Failed += handler;
		}

		internal void RemoveFailureHandler(Action<Exception> handler)
		{
			this.Failed -= handler;
		}

		internal void RaiseStartup()
		{
			// Reading the delegate into a local before the null check means an unsubscribe on
			// another thread between the check and the call cannot leave a null to invoke.
			EventHandler handler = this.Startup;
			if (handler != null)
			{
				this.InvokeEvent(handler, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when a configuration is completed.
		/// </summary>
		public event EventHandler ConfigurationCompleted;
		internal void RaiseConfigurationCompleted()
		{
			EventHandler handler = this.ConfigurationCompleted;
			if (handler != null)
			{
				this.InvokeEvent(handler, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when an indexing is completed.
		/// </summary>
		public event EventHandler IndexingCompleted;
		internal void RaiseIndexingCompleted()
		{
			EventHandler handler = this.IndexingCompleted;
			if (handler != null)
			{
				this.InvokeEvent(handler, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when a deletion is completed.
		/// </summary>
		public event EventHandler DeletionCompleted;
		internal void RaiseDeletionCompleted()
		{
			EventHandler handler = this.DeletionCompleted;
			if (handler != null)
			{
				this.InvokeEvent(handler, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when an optimization is completed.
		/// </summary>
		public event EventHandler OptimizationCompleted;
		internal void RaiseOptimizationCompleted()
		{
			EventHandler handler = this.OptimizationCompleted;
			if (handler != null)
			{
				this.InvokeEvent(handler, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when a synchronization is completed.
		/// </summary>
		public event EventHandler SynchronizationCompleted;
		internal void RaiseSynchronizationCompleted()
		{
			EventHandler handler = this.SynchronizationCompleted;
			if (handler != null)
			{
				this.InvokeEvent(handler, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when an attribute changes are completed.
		/// </summary>
		public event EventHandler AttributeChangesCompleted;
		internal void RaiseAttributeChangesCompleted()
		{
			EventHandler handler = this.AttributeChangesCompleted;
			if (handler != null)
			{
				this.InvokeEvent(handler, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when a status is changed
		/// </summary>
		public event EventHandler<StatusChangedEventArgs> StatusChanged;
		/// <summary>
		/// The arguments object is created only after a subscriber is known to exist, so raising
		/// with no listeners allocates nothing.
		/// </summary>
		internal void RaiseStatusChanged(SearchNetworkStatus oldStatus, SearchNetworkStatus newStatus)
		{
			EventHandler<StatusChangedEventArgs> handler = this.StatusChanged;
			if (handler != null)
			{
				StatusChangedEventArgs e = new StatusChangedEventArgs(oldStatus, newStatus);
				this.InvokeEvent(handler, e);
			}
		}

		/// <summary>
		/// Occurs when a data is extracted.
		/// </summary>
		public event EventHandler<DataExtractedEventArgs> DataExtracted;
		/// <summary>
		/// The file id and reference are passed through unchanged; no checks are made on them here.
		/// </summary>
		internal void RaiseDataExtracted(int fileId, string reference)
		{
			EventHandler<DataExtractedEventArgs> handler = this.DataExtracted;
			if (handler != null)
			{
				DataExtractedEventArgs e = new DataExtractedEventArgs(fileId, reference);
				this.InvokeEvent(handler, e);
			}
		}

		/// <summary>
		/// Occurs when a document is indexed.
		/// </summary>
		public event EventHandler<DocumentIndexedEventArgs> DocumentIndexed;
		internal void RaiseDocumentIndexed(int fileId, string reference)
		{
			EventHandler<DocumentIndexedEventArgs> handler = this.DocumentIndexed;
			if (handler != null)
			{
				DocumentIndexedEventArgs e = new DocumentIndexedEventArgs(fileId, reference);
				this.InvokeEvent(handler, e);
			}
		}

		/// <summary>
		/// Occurs when a document is deleted.
		/// </summary>
		public event EventHandler<DocumentDeletedEventArgs> DocumentDeleted;
		internal void RaiseDocumentDeleted(int fileId, string reference)
		{
			EventHandler<DocumentDeletedEventArgs> handler = this.DocumentDeleted;
			if (handler != null)
			{
				DocumentDeletedEventArgs e = new DocumentDeletedEventArgs(fileId, reference);
				this.InvokeEvent(handler, e);
			}
		}

		/// <summary>
		/// Occurs when an error is occurred.
		/// </summary>
		public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;
		/// <summary>
		/// The three values reach ErrorOccurredEventArgs in the same order they arrive: file id,
		/// error code, then reference.
		/// </summary>
		internal void RaiseErrorOccurred(int fileId, int errorCode, string reference)
		{
			EventHandler<ErrorOccurredEventArgs> handler = this.ErrorOccurred;
			if (handler != null)
			{
				ErrorOccurredEventArgs e = new ErrorOccurredEventArgs(fileId, errorCode, reference);
				this.InvokeEvent(handler, e);
			}
		}

		/// <summary>
		/// Occurs when the indexing progress is changed
		/// </summary>
		public event EventHandler<NetworkIndexingProgressEventArgs> IndexingProgressChanged;
		/// <summary>
		/// The four counts are forwarded as given; nothing here checks how they relate, such as
		/// processed not exceeding total.
		/// </summary>
		internal void RaiseIndexingProgressChanged(int total, int processed, int indexed, int errors)
		{
			EventHandler<NetworkIndexingProgressEventArgs> handler = this.IndexingProgressChanged;
			if (handler != null)
			{
				NetworkIndexingProgressEventArgs e = new NetworkIndexingProgressEventArgs(total, processed, indexed, errors);
				this.InvokeEvent(handler, e);
			}
		}

		/// <summary>
		/// Occurs when the optimization progress is changed
		/// </summary>
		public event EventHandler<NetworkOptimizationProgressEventArgs> OptimizationProgressChanged;
		internal void RaiseOptimizationProgressChanged(int totalBefore, int totalAfter, int optimizedBefore, int optimizedAfter)
		{
			EventHandler<NetworkOptimizationProgressEventArgs> handler = this.OptimizationProgressChanged;
			if (handler != null)
			{
				NetworkOptimizationProgressEventArgs e = new NetworkOptimizationProgressEventArgs(totalBefore, totalAfter, optimizedBefore, optimizedAfter);
				this.InvokeEvent(handler, e);
			}
		}

		/// <summary>
		/// A multicast delegate stops at the first handler that throws. For example, with
		/// subscribers A, B and C where B throws, A has already run, C is skipped for this raise,
		/// and Failed receives B's exception once.
		/// </summary>
		private void InvokeEvent(EventHandler handler, EventArgs e)
		{
			try
			{
				handler(this, e);
			}
			catch (Exception ex)
			{
				// Failed is copied to a local for the same reason as the event delegates, so a
				// concurrent removal cannot null it between the check and the call.
				Action<Exception> failed = this.Failed;
				if (failed != null)
				{
					failed(ex);
				}
			}
		}

		/// <summary>
		/// Serves every EventHandler&lt;T&gt; event with the same catch-and-forward behaviour as
		/// the non-generic overload; the sender passed to handlers is always this hub.
		/// </summary>
		private void InvokeEvent<T>(EventHandler<T> handler, T e)
		{
			try
			{
				handler(this, e);
			}
			catch (Exception ex)
			{
				Action<Exception> failed = this.Failed;
				if (failed != null)
				{
					failed(ex);
				}
			}
		}
	}
}
