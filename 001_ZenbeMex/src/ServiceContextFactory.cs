/*
 * Passes components back unchanged and builds service providers for them from options fixed at
 * construction, which are ServiceOptions.Default unless others are supplied.
 */
using System;

internal sealed class ServiceContextFactory : IServiceLocator<IComponent>
{
	private readonly ServiceOptions options;

	public ServiceContextFactory()
		: this(ServiceOptions.Default)
	{
	}

	public ServiceContextFactory(ServiceOptions options)
	{
		// Null options are rejected here, before they can reach ServiceProviderFactory.Create.
		if (options == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076527722));
		}
		this.options = options;
	}

	public IComponent Resolve(IComponent component)
	{
		return component;
	}

	public IServiceProvider GetServiceProvider(IComponent component)
	{
		return ServiceProviderFactory.Create(component, options);
	}
}
