/*
 * Wraps a raster image together with a flag that decides whether disposing the wrapper disposes
 * the image. Borrow leaves disposal to someone else, Own takes it on, and SetOwner can move that
 * duty later.
 */
using System;

internal sealed class ScopeHandle : IDisposable
{
	private CadRasterImage2 _resource;

	private bool _isOwner;

	private ScopeHandle(CadRasterImage2 resource, bool isOwner)
	{
		_resource = resource;
		SetOwner(isOwner);
	}

	public static ScopeHandle Borrow(CadRasterImage2 resource)
	{
		return new ScopeHandle(resource, false);
	}

	public static ScopeHandle Own(CadRasterImage2 resource)
	{
		return new ScopeHandle(resource, true);
	}

	public bool IsOwner() => _isOwner;

	public void SetOwner(bool value)
	{
		_isOwner = value;
	}

	public CadRasterImage2 GetResource() => _resource;

	/// <summary>
	/// The resource reference is kept after disposal, so a second Dispose call on an owning handle
	/// disposes the image again.
	/// </summary>
	public void Dispose()
	{
		if (IsOwner() && _resource != null)
			_resource.Dispose();
	}
}
