/*
 * Abstract base for a session that keeps a ConnectionKey handle, a CodeResult owner and a released
 * flag, and leaves open, reset and timeout behaviour to subclasses. IsAlive and ApplyFlag are
 * built on the abstract GetTimeout and ApplyLimit. Dispose delegates to Release(true) before
 * suppressing finalization. Equality and hashing both go through the handle, so holders with equal
 * handles compare equal.
 */
using System.Diagnostics;

abstract partial class BenchmarkBase : IRawSession, System.IDisposable, ISessionHolder, System.IEquatable<ISessionHolder>
{
	#region Instance data

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool released;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ConnectionKey handle;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected CodeResult owner;

	#endregion

	#region Constructors

	protected BenchmarkBase()
	{
	}

	#endregion

	#region instance properties

	public bool IsDisposed()
	{
		return this.released;
	}

	protected void SetReleased(bool flag)
	{
		this.released = flag;
	}

	public abstract void Reset();

	public abstract void ResetWith(INativeHandleHolder holder);

	public abstract bool IsOpen();

	public bool IsAlive()
	{
		return this.GetTimeout() > 0;
	}

	/// <summary>
	/// ApplyLimit is called only when the requested state differs from the current one: with a
	/// timeout of 0, ApplyFlag(true) calls ApplyLimit(1), while with a timeout of 5 the same call
	/// does nothing.
	/// </summary>
	public void ApplyFlag(bool flag)
	{
		if (flag && this.GetTimeout() <= 0)
			this.ApplyLimit(1);
		else if (!flag && this.GetTimeout() > 0)
			this.ApplyLimit(0);
	}

	public virtual void SetOptions(INativeHandleHolder holder)
	{
	}

	public abstract int GetTimeout();

	public abstract void ApplyLimit(int num);

	public CodeResult GetConfiguration()
	{
		return this.owner;
	}

	public IRawSession GetSelf()
	{
		return this;
	}

	public ConnectionKey GetHandle()
	{
		return this.handle;
	}

	public abstract void EnsureCurrent();

	public abstract System.IntPtr TranslateHandle(System.IntPtr value);

	#endregion

	#region IDisposable Members

	public void Dispose()
	{
		this.Release(true);
		System.GC.SuppressFinalize(this);
	}

	protected abstract void Release(bool flag);

	#endregion

	#region Equals

	public bool Equals(ISessionHolder item)
	{
		return this.GetHandle().Equals(item.GetHandle());
	}

	#endregion

	#region ToString

	public override string ToString()
	{
		return string.Format(
			StringTable2.Lookup(-2076552478),
			new object[]
				{
					GetType().Name, IsOpen(), IsDisposed(), IsAlive(), GetTimeout(), GetConfiguration(), IsEnabled(), GetSelf(), GetHandle()
				}
			);
	}
	#endregion

	#region Other

	/// <summary>
	/// Hashing the handle keeps GetHashCode consistent with both Equals overloads, since they
	/// compare handles.
	/// </summary>
	public override int GetHashCode()
	{
		return handle.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		return obj is ISessionHolder && Equals((ISessionHolder) obj);
	}
	#endregion
}
