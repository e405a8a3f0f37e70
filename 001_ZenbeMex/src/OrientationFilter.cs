/*
 * Rotates a float tensor by a fixed number of quarter turns, checked to be 0 to 3 at construction,
 * through the math object passed in.
 */
using System;

internal sealed class OrientationFilter : IVectorTransform {
   private readonly int quarterTurns;

   internal OrientationFilter(int quarterTurns) {
      if(quarterTurns >= 0 && quarterTurns <= 3) {
         this.quarterTurns = quarterTurns;
      } else {
         throw new ArgumentException(StringTable2.Lookup(-2076928910));
      }
   }

   public Tensor<float> Transform(Tensor<float> input, IVectorMath math) {
      return math.Rotate(input, this.quarterTurns);
   }
}
