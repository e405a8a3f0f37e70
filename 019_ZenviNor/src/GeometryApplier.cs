/*
 * Keeps the world transform's location, replaces its size with the size held by the ValueHolder14
 * command, then recomputes the mapping transform. Any other command type fails the cast.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal sealed class GeometryApplier : ForwardingHandler
{
	protected override void Process(FileCacheKey cmd, DeviceContext context)
	{
		ValueHolder14 holder = (ValueHolder14)cmd;
		IntRectangle transform = context.GetWorldTransform();
		context.SetWorldTransform(new IntRectangle(transform.GetLocation(), holder.GetValue().GetSize()));
		context.UpdateMappingTransform();
	}
}
