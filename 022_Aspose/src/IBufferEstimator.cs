/*
 * Estimates the byte total and the stride for a region, and reports the overall required byte
 * count.
 */
using System;
using Aspose.PSD;

internal interface IBufferEstimator : IRegionSetter, IInfoHolder {
    UInt64 EstimateBytes(Rectangle region);
    UInt64 EstimateStride(Rectangle region);
    UInt64 GetRequiredBytes();
}
