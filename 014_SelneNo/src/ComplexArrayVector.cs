using System.Collections.Generic;

internal sealed class ComplexArrayVector : FourierTransform, ComplexVector, TransformBase2
{
   public ComplexArrayVector(SelneNo.ImageFilters.ComplexUtils.Complex[] values) : base(values) { }

   /// <summary>
   /// Converts packed RGB ints from offset into coefficients. The count is the smaller of
   /// values.Count - offset and the coefficient length, and a count of zero or less copies
   /// nothing. An int[] is indexed directly.
   /// </summary>
   public void CopyFrom(IList<int> values, int offset)
   {
      int[] array = values as int[];
      int count = System.Math.Min(values.Count - offset, Coefficients.Length);
      SelneNo.ImageFilters.ComplexUtils.Complex[] coefficients = this.Coefficients;
      if (array != null)
      {
         for (int i = 0; i < count; i++)
         {
            coefficients[i] = ComplexPixelConverter.ToComplexFromRgb(array[i + offset]);
         }
         return;
      }
      for (int j = 0; j < count; j++)
      {
         coefficients[j] = ComplexPixelConverter.ToComplexFromRgb(values[j + offset]);
      }
   }
}
