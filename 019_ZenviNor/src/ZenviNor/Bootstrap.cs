/*
 * Wires the CAD services into the shared dependency container at start-up. Init maps DxfImage to
 * its annotation service. It also maps DxfImage and EldeTix to one watermark guard service. It
 * then registers each registry and service type, pairing several interfaces or base types with
 * concrete classes.
 */
namespace ZenviNor
{
    using ZenviNor.FileFormats.Cad;

    internal static class Bootstrap
    {
        #region methods

        internal static void Init()
        {
            // Each type mapping is recorded in its registry before that registry type is itself
            // registered with the container.
            AnnotationServiceRegistry.Register<DxfImage, CadAnnotationService>();
            DependencyContainer.GetInstance().Register<AnnotationServiceRegistry>();
            DependencyContainer.GetInstance().Register<CadAnnotationService>();
            DependencyContainer.GetInstance().Register<CadRegistryBase, CadObjectRegistry>();
            DependencyContainer.GetInstance().Register<IOptionsConverter, OptionsConverter>();
            DependencyContainer.GetInstance().Register<ICadEntityMeasurer, EntityMeasurer>();
            DependencyContainer.GetInstance().Register<IStepMeasurer, StepAreaCalculator>();
            DependencyContainer.GetInstance().Register<ShapeAreaCalculator>();
            DependencyContainer.GetInstance().Register<CurveLengthCalculator>();
            // Both DxfImage and EldeTix share one watermark guard service type, which is then
            // registered on its own.
            WatermarkGuardRegistry.Register<DxfImage, WatermarkGuardService2>();
            WatermarkGuardRegistry.Register<EldeTix, WatermarkGuardService2>();
            DependencyContainer.GetInstance().Register<WatermarkGuardRegistry>();
            DependencyContainer.GetInstance().Register<WatermarkGuardService2>();
        }

        #endregion
    }
}
