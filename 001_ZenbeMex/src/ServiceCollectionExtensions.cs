/*
 * Registers services on an IComponent by building a kql descriptor for each request, adding it,
 * and returning the same collection so calls can be chained. Each of the Transient, Scoped and
 * Singleton lifetimes has seven entry points: a Type pair, a Type plus factory, a generic pair, a
 * single Type, a single generic type, and two generic factory forms. The generic and single-type
 * forms funnel into the Type pair or Type factory method, which reaches one of two private
 * AddDescriptor overloads. AddInstance instead stores an existing object. Every public method
 * throws ArgumentNullException before anything is added when a checked argument is null.
 */
using System;

internal static class ServiceCollectionExtensions
{
    /// <summary>
    /// Checks run in the order collection, serviceType, implementationType, so when several are
    /// null the first in that order is the one reported; the pair and Transient then go to the type
    /// overload of AddDescriptor.
    /// </summary>
    public static IComponent AddTransient(this IComponent collection, Type serviceType, [MemberTarget(rbs.PublicConstructors)] Type implementationType)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527433));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527444));
        if (implementationType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527399));

        return AddDescriptor(collection, serviceType, implementationType, ServiceLifetime.Transient);
    }

    /// <summary>
    /// A delegate as third argument selects the Func overload of AddDescriptor, so kql is built
    /// from the factory instead of from an implementation type.
    /// </summary>
    public static IComponent AddTransientFactory(this IComponent collection, Type serviceType, Func<IServiceProvider, object> implementationFactory)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527402));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527421));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527368));

        return AddDescriptor(collection, serviceType, implementationFactory, ServiceLifetime.Transient);
    }

    /// <summary>
    /// The constraint TImplementation : class, TService makes the compiler reject an implementation
    /// not assignable to TService, so only collection needs a runtime check.
    /// </summary>
    public static IComponent AddTransient<TService, [MemberTarget(rbs.PublicConstructors)] TImplementation>(this IComponent collection)
        where TService : class
        where TImplementation : class, TService
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527371));

        // typeof never yields null, so the inner overload's two type checks cannot fail on this
        // path.
        return collection.AddTransient(typeof(TService), typeof(TImplementation));
    }

    /// <summary>
    /// Registers serviceType as its own implementation by passing it for both parameters.
    /// </summary>
    public static IComponent AddTransient(this IComponent collection, [MemberTarget(rbs.PublicConstructors)] Type serviceType)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527390));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526817));

        return collection.AddTransient(serviceType, serviceType);
    }

    /// <summary>
    /// Generic form of the single-type overload; the class constraint limits TService to reference
    /// types.
    /// </summary>
    public static IComponent AddTransient2<[MemberTarget(rbs.PublicConstructors)] TService>(this IComponent collection)
        where TService : class
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526828));

        return collection.AddTransient(typeof(TService));
    }

    /// <summary>
    /// Func&lt;IServiceProvider, TService&gt; converts to Func&lt;IServiceProvider, object&gt; by
    /// delegate covariance, which the class constraint permits, so the caller's delegate itself is
    /// forwarded with no wrapper.
    /// </summary>
    public static IComponent AddTransientFactory<TService>(this IComponent collection, Func<IServiceProvider, TService> implementationFactory)
        where TService : class
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526847));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526786));

        return collection.AddTransientFactory(typeof(TService), implementationFactory);
    }

    /// <summary>
    /// TService alone reaches the descriptor; TImplementation only types the factory's result,
    /// which the constraint guarantees is a TService.
    /// </summary>
    public static IComponent AddTransientFactory2<TService, TImplementation>(this IComponent collection, Func<IServiceProvider, TImplementation> implementationFactory)
        where TService : class
        where TImplementation : class, TService
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526805));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526816));

        return collection.AddTransientFactory(typeof(TService), implementationFactory);
    }

    /// <summary>
    /// Scoped counterpart of the Type pair: the same three checks in the same order, with
    /// ServiceLifetime.Scoped as the lifetime.
    /// </summary>
    public static IComponent AddScoped(this IComponent collection, Type serviceType, [MemberTarget(rbs.PublicConstructors)] Type implementationType)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526755));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526774));
        if (implementationType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526777));

        return AddDescriptor(collection, serviceType, implementationType, ServiceLifetime.Scoped);
    }

    /// <summary>
    /// Builds one Scoped kql from the factory through the Func overload of AddDescriptor once all
    /// three references are non-null.
    /// </summary>
    public static IComponent AddScopedFactory(this IComponent collection, Type serviceType, Func<IServiceProvider, object> implementationFactory)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526724));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526743));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526746));

        return AddDescriptor(collection, serviceType, implementationFactory, ServiceLifetime.Scoped);
    }

    /// <summary>
    /// Only collection is checked here; typeof(TService) becomes the service type and
    /// typeof(TImplementation) its implementation.
    /// </summary>
    public static IComponent AddScoped<TService, [MemberTarget(rbs.PublicConstructors)] TImplementation>(this IComponent collection)
        where TService : class
        where TImplementation : class, TService
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526701));

        return collection.AddScoped(typeof(TService), typeof(TImplementation));
    }

    /// <summary>
    /// Example: AddScoped(typeof(Foo)) forwards Foo as both service and implementation type.
    /// </summary>
    public static IComponent AddScoped(this IComponent collection, [MemberTarget(rbs.PublicConstructors)] Type serviceType)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526712));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526715));

        return collection.AddScoped(serviceType, serviceType);
    }

    /// <summary>
    /// Forwards typeof(TService) to the single-type overload.
    /// </summary>
    public static IComponent AddScoped2<[MemberTarget(rbs.PublicConstructors)] TService>(this IComponent collection)
        where TService : class
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526670));

        return collection.AddScoped(typeof(TService));
    }

    /// <summary>
    /// Same covariance conversion as the Transient generic factory; the caller's delegate object is
    /// what gets passed to kql.
    /// </summary>
    public static IComponent AddScopedFactory<TService>(this IComponent collection, Func<IServiceProvider, TService> implementationFactory)
        where TService : class
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526673));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526684));

        return collection.AddScopedFactory(typeof(TService), implementationFactory);
    }

    /// <summary>
    /// The factory's result type is TImplementation, but the registration is made under TService
    /// only.
    /// </summary>
    public static IComponent AddScopedFactory2<TService, TImplementation>(this IComponent collection, Func<IServiceProvider, TImplementation> implementationFactory)
        where TService : class
        where TImplementation : class, TService
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526639));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526642));

        return collection.AddScopedFactory(typeof(TService), implementationFactory);
    }

    /// <summary>
    /// Singleton counterpart of the Type pair; apart from the lifetime value and the string-table
    /// keys for parameter names, it matches the Transient and Scoped versions.
    /// </summary>
    public static IComponent AddSingleton(this IComponent collection, Type serviceType, [MemberTarget(rbs.PublicConstructors)] Type implementationType)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526597));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526608));
        if (implementationType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526611));

        return AddDescriptor(collection, serviceType, implementationType, ServiceLifetime.Singleton);
    }

    /// <summary>
    /// Builds one Singleton kql from the factory after the three null checks.
    /// </summary>
    public static IComponent AddSingletonFactory(this IComponent collection, Type serviceType, Func<IServiceProvider, object> implementationFactory)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527078));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527081));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527092));

        return AddDescriptor(collection, serviceType, implementationFactory, ServiceLifetime.Singleton);
    }

    /// <summary>
    /// Forwards both typeof values; the generic constraints stand in for the null and assignability
    /// checks the Type pair would otherwise face.
    /// </summary>
    public static IComponent AddSingleton<TService, [MemberTarget(rbs.PublicConstructors)] TImplementation>(this IComponent collection)
        where TService : class
        where TImplementation : class, TService
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527047));

        return collection.AddSingleton(typeof(TService), typeof(TImplementation));
    }

    /// <summary>
    /// serviceType is registered as its own implementation.
    /// </summary>
    public static IComponent AddSingleton(this IComponent collection, [MemberTarget(rbs.PublicConstructors)] Type serviceType)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527050));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527069));

        return collection.AddSingleton(serviceType, serviceType);
    }

    /// <summary>
    /// Generic single-type form; forwards typeof(TService).
    /// </summary>
    public static IComponent AddSingleton2<[MemberTarget(rbs.PublicConstructors)] TService>(this IComponent collection)
        where TService : class
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527016));

        return collection.AddSingleton(typeof(TService));
    }

    /// <summary>
    /// The Func&lt;IServiceProvider, TService&gt; is forwarded as is, through the same delegate
    /// covariance as the other generic factory forms.
    /// </summary>
    public static IComponent AddSingletonFactory<TService>(this IComponent collection, Func<IServiceProvider, TService> implementationFactory)
        where TService : class
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527019));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527038));

        return collection.AddSingletonFactory(typeof(TService), implementationFactory);
    }

    /// <summary>
    /// Registers under TService only, whatever TImplementation the factory's type declares.
    /// </summary>
    public static IComponent AddSingletonFactory2<TService, TImplementation>(this IComponent collection, Func<IServiceProvider, TImplementation> implementationFactory)
        where TService : class
        where TImplementation : class, TService
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526977));
        if (implementationFactory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526988));

        return collection.AddSingletonFactory(typeof(TService), implementationFactory);
    }

    /// <summary>
    /// Builds kql from the service type and the object itself, with no lifetime argument, and adds
    /// it once all three references are non-null.
    /// </summary>
    public static IComponent AddInstance(this IComponent collection, Type serviceType, object instance)
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076527007));
        if (serviceType == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526946));
        if (instance == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526965));

        var descriptor = new kql(serviceType, instance);
        collection.Add(descriptor);
        return collection;
    }

    public static IComponent AddInstance<TService>(this IComponent collection, TService instance)
        where TService : class
    {
        if (collection == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526976));
        if (instance == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076526915));

        // typeof(TService) is the static type argument, not instance.GetType(), so an object of a
        // derived type is registered under TService.
        return collection.AddInstance(typeof(TService), (object)instance);
    }

    /// <summary>
    /// Shared endpoint for type-based registrations; it does no null checks of its own, and every
    /// caller shown checks before reaching it.
    /// </summary>
    private static IComponent AddDescriptor(IComponent collection, Type serviceType, [MemberTarget(rbs.PublicConstructors)] Type implementationType, ServiceLifetime lifetime)
    {
        var descriptor = new kql(serviceType, implementationType, lifetime);
        collection.Add(descriptor);
        return collection;
    }

    /// <summary>
    /// Factory endpoint; adds one kql built from the delegate and lifetime and returns the caller's
    /// collection.
    /// </summary>
    private static IComponent AddDescriptor(IComponent collection, Type serviceType, Func<IServiceProvider, object> implementationFactory, ServiceLifetime lifetime)
    {
        var descriptor = new kql(serviceType, implementationFactory, lifetime);
        collection.Add(descriptor);
        return collection;
    }
}
