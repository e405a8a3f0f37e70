/*
 * Turns a scalar feature into a Vector4 by copying the span's first value into all four
 * components.
 */
using System;
using System.Numerics;

namespace ArtificialIntelligence.Utils.Inference.Embedding
{
    internal sealed class ScalarFeatureEncoder : iUl
    {
        internal ScalarFeatureEncoder(int dimension)
            : this(dimension, null)
        {
        }

        internal ScalarFeatureEncoder(int dimension, zUp options)
            : base(EUl.v, dimension, options)
        {
        }

        internal override Vector4 iUliFm(Span<float> values)
        {
            // An empty span throws IndexOutOfRangeException here; any values after the first are
            // ignored.
            return new Vector4(values[0]);
        }
    }
}
