using System;
using System.Collections.Generic;

/// <summary>
/// IServiceProvider extensions.
/// </summary>
internal static class ServiceProviderExtensions
{
  /// <summary>
  /// IServiceProvider.GetService with casting.
  /// </summary>
  public static T GetRequiredService<T>(this IServiceProvider sp)
  {
    // A null provider is rejected here, before the cast, so it cannot surface as a
    // NullReferenceException.
    if (sp == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2076529349));

    // A missing service is not treated as an error here: a reference type yields null, and a value
    // type throws on the unboxing cast of null.
    return (T) sp.GetService(typeof(T));
  }

  /// <summary>
  /// IServiceProvider.GetService that fails when the service is not found.
  /// </summary>
  public static object GetRequiredService(this IServiceProvider sp, Type type)
  {
    if (sp == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2076529360));

    if (type == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2076529363));

    // Use the locator's own lookup when available.
    IServiceLocator2 locator = sp as IServiceLocator2;
    // A locator answers directly, so its result is returned as is, and the not-found check below
    // applies only to plain providers.
    if (locator != null)
      return locator.GetService(type);

    object service = sp.GetService(type);
    if (service == null)
    {
      string message = ExceptionHelper.Format(ExceptionHelper.GetServiceNotFoundMessage(), type);

      throw new InvalidOperationException(message);
    }

    return service;
  }

  /// <summary>
  /// GetRequiredService with casting.
  /// </summary>
  public static T GetRequiredServiceValue<T>(this IServiceProvider sp)
  {
    if (sp == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2076529318));

    return (T)GetRequiredService(sp, typeof(T));
  }

  /// <summary>
  /// GetRequiredService of IEnumerable{object} with casting.
  /// </summary>
  public static IEnumerable<object> GetRequiredServices(this IServiceProvider sp, Type type)
  {
    if (sp == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2076529332));

    if (type == null)
      throw new ArgumentNullException(StringTable2.Lookup(-2076529287));

    // Asks for IEnumerable<type>; for a type Foo that is IEnumerable<Foo>, and the cast to
    // IEnumerable<object> works through covariance only for reference types.
    Type enumerableOfType = typeof(IEnumerable<>).MakeGenericType(new Type[] { type });

    return (IEnumerable<object>) GetRequiredService(sp, enumerableOfType);
  }

  /// <summary>
  /// Wraps IServiceProvider in a ScopedWriter.
  /// </summary>
  public static ScopedWriter ToServiceWrapper(this IServiceProvider sp)
  {
    // The wrapper gets whatever sp returns for IServiceProvider, which need not be sp itself.
    return new ScopedWriter(sp.GetRequiredService<IServiceProvider>());
  }

  /// <summary>
  /// Wraps the service provider of a document source in a ScopedWriter.
  /// </summary>
  public static ScopedWriter ToServiceWrapper(this IDocumentSource source)
  {
    return new ScopedWriter(source.GetServiceProvider());
  }
}
