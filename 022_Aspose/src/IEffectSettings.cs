/*
 * Receives a combiner, a scalar, a Boolean flag or a vector of doubles to configure the effect.
 */
using System;

internal interface IEffectSettings {
    void ApplyCombiner(ICombiner combiner);
    void ApplyScalar(Double value);
    void ApplyFlag(Boolean value);
    void ApplyVector(Double[] values);
}
