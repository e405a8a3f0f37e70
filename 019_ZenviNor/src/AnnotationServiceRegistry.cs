/*
 * Maps each image type to an annotation service type in one static table shared by all instances.
 * Register fills the table, and CreateService later resolves a service for an image and
 * initializes it with that image.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Annotations;

/// <summary>
/// Annotation factory
/// </summary>
internal sealed class AnnotationServiceRegistry
{
    /// <summary>
    /// Keyed by the exact runtime image type, so a subclass of a registered image type needs its
    /// own entry.
    /// </summary>
    private static readonly Dictionary<Type, Type> MappingOfRegisteredServices = new Dictionary<Type, Type>();

    /// <summary>
    /// Returns annotationService from initialized image
    /// </summary>
    internal IAnnotationService CreateService<T>(T image) where T : ZenviNor.Image
    {
        // An image type that was never registered throws KeyNotFoundException here.
        var service = MappingOfRegisteredServices[image.GetType()];
        var annotationService = (IAnnotationService)DependencyContainer.GetInstance().Resolve(service, Array.Empty<object>());
        annotationService.Init(image);
        return annotationService;
    }

    /// <summary>
    /// Registers image to service mapping
    /// </summary>
    internal static void Register<TImage, TService>()
        where TImage : ZenviNor.Image
        where TService : IAnnotationService
    {
        // Dictionary.Add throws ArgumentException if TImage is already registered.
        MappingOfRegisteredServices.Add(typeof(TImage), typeof(TService));
    }
}
