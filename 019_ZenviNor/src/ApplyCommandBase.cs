/*
 * Casts each node to CacheKey3 and passes it, with the device context, to the subclass's ApplyTo;
 * TryProcess always returns true.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class ApplyCommandBase : ForwardingVisitorBase
{
	protected abstract void ApplyTo(CacheKey3 p0, DeviceContext p1);

	public override void ProcessNode(FileCacheKey a, DeviceContext b)
	{
		CacheKey3 obj = (CacheKey3)a;
		obj.GetLayout().GetTransform();
		ApplyTo(obj, b);
	}

	internal override bool TryProcess(FileCacheKey a, DeviceContext b)
	{
		return true;
	}
}
