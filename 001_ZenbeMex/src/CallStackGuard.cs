using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Provides helper methods that check the debug buffer of a session.
/// </summary>
internal struct CallStackGuard : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ConnectionProxy session;

	#region Debug objects

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly object syncRoot = new object();

	/// <summary>
	/// A list per session is shared by all guards on that session and is only accessed by key after
	/// the constructor has added it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<ConnectionProxy, List<ChannelItem>> entries = new Dictionary<ConnectionProxy, List<ChannelItem>>();

	#endregion

	#region Constructors

	/// <summary>
	/// Creates a new instance of the CallStackGuard for the passed session.
	/// </summary>
	/// <param name="session">Session to check.</param>
	public CallStackGuard(IRawSession session)
	{
		// A null session is rejected immediately, since all later checks depend on it.
		if (session == null)
			throw new ThreadAffinityException();

		this.session = (ConnectionProxy)session;

		// Guarded because guards for different sessions may be created at the same time; each
		// session gets its list once.
		lock (syncRoot)
			if (!entries.ContainsKey(this.session))
				entries.Add(this.session, new List<ChannelItem>());
	}

	#endregion Constructors

	#region Internal services

	/// <summary>
	/// Drains the debug buffer. Debug only.
	/// </summary>
	[Conditional("DEBUG")]
	internal void FlushQueue()
	{
		if (session.IsEnabled())
		{
			// Pops until the zero terminator, discarding everything in the buffer.
			do
			{
			}
			while ((int)DebugBuffer.Pop() != 0);
		}
	}

	/// <summary>
	/// Throws if the debug buffer holds more than one entry. Debug only.
	/// </summary>
	[Conditional("DEBUG")]
	internal void VerifyQueue()
	{
		if (session.IsEnabled())
		{
			lock (syncRoot)
			{
			List<ChannelItem> stack = entries[session];
			// The list is reused as scratch space for each check.
			stack.Clear();

			ChannelItem item;
			do
			{
				item = (ChannelItem)DebugBuffer.Pop();
				stack.Add(item);
			} while (item != 0);

			// A clean buffer holds only the zero terminator, so anything more counts as leftover
			// entries.
			if (stack.Count != 1)
			{
				StringBuilder buf = new StringBuilder();
				foreach (ChannelItem entry in stack)
				{
					if (entry == 0)
						break;

					buf.Append(entry.ToString());
					buf.Append(StringTable2.Lookup(-2076844183));
				}
				// Removes the trailing two-character separator added after the last entry.
				buf.Remove(buf.Length - 2, 2);
				throw new DebugException(buf.ToString());
			}
			}
		}
	}

	#endregion

	#region IDisposable interface
	/// <summary>
	/// Releases all resources associated with this object.
	/// </summary>
	public void Dispose()
	{
	}

	#endregion
}
