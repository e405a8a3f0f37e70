/*
 * Takes one rectangle region through SetRegion; IBufferEstimator and IPsdRasterLoader inherit it.
 */
using Aspose.PSD;

internal interface IRegionSetter {
    void SetRegion(Rectangle region);
}
