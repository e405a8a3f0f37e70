/*
 * Wraps a non-zero native handle, and builds a session context that creates four components once
 * and returns the same instances from its accessors; disposing it touches only the identifier
 * component.
 */
using System;
using System.Diagnostics;

internal sealed class NativeHandleHolder : IRasterizer
{
	private readonly nint handle = default(nint);

	public NativeHandleHolder(nint handle)
	{
		// A zero handle throws ArgumentException, so every instance holds a non-zero value.
		if (handle == IntPtr.Zero)
		{
			throw new ArgumentException();
		}
		this.handle = handle;
	}
}
internal sealed class SessionContext : IDocumentContext, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NotificationHub geometry = new NotificationHub();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NativeKeyHolder fieldCatalog = new NativeKeyHolder();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly StateProvider identifiers = new StateProvider();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DataTable2 metadata = new FormatResolver();

	internal SessionContext()
	{
		Logger.emqj(StringTable.cgza(1246011200));
		Logger.emqj(StringTable.cgza(1246011173));
		Logger.emqj(StringTable.cgza(1246011098));
	}

	public IGeometryProvider Geometry()
	{
		return geometry;
	}

	public IFieldCatalog FieldCatalog()
	{
		return fieldCatalog;
	}

	public DataTable2 Metadata()
	{
		return metadata;
	}

	public IIdentifierLookup Identifiers()
	{
		return identifiers;
	}

	public void Dispose()
	{
		// Only the identifiers object is passed through bkyo; the other three components get no
		// call here.
		identifiers.bkyo();
	}
}
