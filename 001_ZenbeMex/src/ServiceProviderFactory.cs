/*
 * Builds service providers from a context using stored options, with ServiceOptions.dxcl as the
 * default and null rejected.
 */
using System;

internal sealed class ServiceProviderFactory : IServiceResolver<ServiceContext> {
    private readonly ServiceOptions options;
    public ServiceProviderFactory() : this(ServiceOptions.dxcl) {
    }

    public ServiceProviderFactory(ServiceOptions options) {
        if (options == null) {
            throw new ArgumentNullException(StringTable.cgza(1247512835));
        }
        this.options = options;
    }

    /// <summary>
    /// Returns the context unchanged.
    /// </summary>
    public ServiceContext Resolve(ServiceContext context) {
        return context;
    }

    public IServiceProvider GetServiceProvider(ServiceContext context) {
        return ServiceProviderHelper.cokt(context, this.options);
    }
}
