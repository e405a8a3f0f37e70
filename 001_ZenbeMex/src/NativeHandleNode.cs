/*
 * Singly linked node that pairs a native handle with the next node. The two-argument constructor
 * sets both, and GetHandle2/AssignHandle just route to GetHandle/SetHandle.
 */
using global::System;

internal sealed class NativeHandleNode : IHandleHolder2, IDisposable
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private IntPtr handle;

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private NativeHandleNode next;

	public NativeHandleNode()
	{
	}

	/// <summary>
	/// owner becomes the next link; passing null leaves this node at the end of the chain.
	/// </summary>
	public NativeHandleNode(IntPtr instance, NativeHandleNode owner)
	{
		this.SetHandle(instance);
		this.SetNext(owner);
	}

	public IntPtr GetHandle()
	{
		return handle;
	}

	public void SetHandle(IntPtr value)
	{
		handle = value;
	}

	public NativeHandleNode GetNext()
	{
		return next;
	}

	public void SetNext(NativeHandleNode value)
	{
		next = value;
	}

	public IntPtr GetHandle2()
	{
		return this.GetHandle();
	}

	public void AssignHandle(IntPtr value)
	{
		this.SetHandle(value);
	}

	/// <summary>
	/// Only writes a log entry with the runtime type; the handle and the next link keep their
	/// values.
	/// </summary>
	public void Dispose()
	{
		Logger.emqi(StringTable.cgza(1246020107), this.GetType());
	}
}
