/// <summary>
/// Base for transforms over int arrays. DrawCell and DrawBorder cast their object buffers to int[]
/// and forward every argument unchanged, to ApplyForward and ApplyInverse respectively. A non-null
/// argument of any other type throws InvalidCastException at the cast. Input and output each carry
/// an offset, a stride and a length, while the work buffer carries only an offset and a length.
/// GetBorderWidth is fixed at 3.
/// </summary>
internal abstract class IntArrayTransform : LayoutMetricsProvider
{
    public override int GetBorderWidth() => 3;

    public abstract void ApplyForward(
      int[] input,
      int inputOffset,
      int inputStride,
      int inputLength,
      int[] output,
      int outputOffset,
      int outputStride,
      int outputLength,
      int[] work,
      int workOffset,
      int workLength);

    public abstract void ApplyInverse(
      int[] input,
      int inputOffset,
      int inputStride,
      int inputLength,
      int[] output,
      int outputOffset,
      int outputStride,
      int outputLength,
      int[] work,
      int workOffset,
      int workLength);

    public override void DrawCell(
      object input,
      int inputOffset,
      int inputStride,
      int inputLength,
      object output,
      int outputOffset,
      int outputStride,
      int outputLength,
      object work,
      int workOffset,
      int workLength)
    {
        this.ApplyForward((int[])input, inputOffset, inputStride, inputLength, (int[])output, outputOffset, outputStride, outputLength, (int[])work, workOffset, workLength);
    }

    public override void DrawBorder(
      object input,
      int inputOffset,
      int inputStride,
      int inputLength,
      object output,
      int outputOffset,
      int outputStride,
      int outputLength,
      object work,
      int workOffset,
      int workLength)
    {
        this.ApplyInverse((int[])input, inputOffset, inputStride, inputLength, (int[])output, outputOffset, outputStride, outputLength, (int[])work, workOffset, workLength);
    }
}
