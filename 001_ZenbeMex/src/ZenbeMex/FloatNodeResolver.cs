/*
 * Resolves a data reference to a float tensor and applies the optional transform given at
 * construction.
 */
using System;

namespace ZenbeMex
{
    internal sealed class FloatNodeResolver : Aggregate2<float>, ICalculator<float>, CalculationEngine<float>
    {
        private readonly IVectorTransform2 transform;
        /// <param name="host">Can be null.</param>
        internal FloatNodeResolver(IVectorTransform2 host) { transform = host; }
        internal override Tensor<float> ResolveNode(DataReference context)
        {
            if (context is Tensor<float> revSrc)
            {
                // With no transform the tensor is returned as is; a reference that is not a float
                // tensor throws ArgumentException.
                return transform == null ? revSrc : transform.Transform(revSrc, ShapeFactory3.cbox);
            }
            else
            {
                throw new ArgumentException(StringTable.cgza(1247129543));
            }
        }
    }
}
