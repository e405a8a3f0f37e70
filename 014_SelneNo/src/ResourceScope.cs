/*
 * Groups an owner flag, a ColorFactory and a FillDefaults behind getters and setters. Disposing
 * the scope disposes only the FillDefaults, whatever the owner flag says.
 */
using System;

internal sealed class ResourceScope : IDisposable
{
	private bool owner;

	private ColorFactory context;

	private FillDefaults resource;

	public bool IsOwner()
	{
		return owner;
	}

	public void SetOwner(bool value)
	{
		owner = value;
	}

	public ColorFactory GetContext()
	{
		return context;
	}

	public void SetContext(ColorFactory value)
	{
		context = value;
	}

	public FillDefaults GetResource()
	{
		return resource;
	}

	public void SetResource(FillDefaults value)
	{
		resource = value;
	}

	public void Dispose()
	{
		// If no resource was set, disposal does nothing.
		GetResource()?.Dispose();
	}
}
