/*
 * Makes a new T through its parameterless constructor on every call.
 */
using System;

internal sealed class InstanceFactory<T> : RenderStrategy where T : PropertyAccessor, new()
{
	public override PropertyAccessor CreateFrame()
	{
		return (PropertyAccessor)Activator.CreateInstance<T>();
	}
}
