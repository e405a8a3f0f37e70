/*
 * Maps image runtime types to watermark guard service types in a static dictionary shared by every
 * registry instance. GetService first resolves the registered service type through the dependency
 * container. If no type is registered, or if resolution gives null, it uses the default
 * WatermarkGuardService instead. It attaches the image to the service before returning it.
 */
using System;
using System.Collections.Generic;
using ZenviNor.WatermarkGuard;

internal sealed class WatermarkGuardRegistry
{
    private static readonly Dictionary<Type, Type> serviceTypes = new Dictionary<Type, Type>();

    internal IWatermarkGuardService GetService<T>(T a) where T : ZenviNor.Image
    {
        IWatermarkGuardService watermarkGuardService = null;
        Type type = a.GetType();
        // The lookup uses the exact runtime type, so a subclass of a registered image type does
        // not match.
        if (WatermarkGuardRegistry.serviceTypes.ContainsKey(type))
        {
            Type implementation = WatermarkGuardRegistry.serviceTypes[a.GetType()];
            watermarkGuardService = (IWatermarkGuardService) DependencyContainer.GetInstance().Resolve(implementation, Array.Empty<object>());
        }
        if (watermarkGuardService == null)
            watermarkGuardService = new WatermarkGuardService();
        (watermarkGuardService as IWatermarkable).AttachImage(a);
        return watermarkGuardService;
    }

    internal static void Register<TImage, TService>()
        where TImage : ZenviNor.Image
        where TService : IWatermarkGuardService
    {
        // Dictionary.Add throws ArgumentException if the same image type is registered twice.
        WatermarkGuardRegistry.serviceTypes.Add(typeof (TImage), typeof (TService));
    }
}
