/// <summary>
/// Binds ConvolutionBase's object-typed forward and inverse steps to int arrays. ApplyForward casts
/// every buffer to int[] and runs AddBlock, and ApplyInverse does the same with SubtractBlock.
/// Subclasses supply those two loops over a width-by-height block, with separate offsets and
/// strides for each array.
/// </summary>
internal abstract class IntArrayOperation : ConvolutionBase
{
    public abstract void AddBlock(int[] source, int sourceOffset, int width, int height, int[] operand, int operandOffset, int operandStride, int[] target, int targetOffset, int targetStride);

    public abstract void SubtractBlock(int[] source, int sourceOffset, int width, int height, int[] operand, int operandOffset, int operandStride, int[] target, int targetOffset, int targetStride);

    protected IntArrayOperation()
    {
    }

    /// <summary>
    /// Every subclass reports a border width of 3 unless it overrides this.
    /// </summary>
    public override int GetBorderWidth()
    {
        return 3;
    }

    /// <summary>
    /// A buffer that is not an int[] makes the cast throw InvalidCastException before any element
    /// is touched.
    /// </summary>
    public override void ApplyForward(object source, int sourceOffset, int width, int height, object operand, int operandOffset, int operandStride, object target, int targetOffset, int targetStride)
    {
        AddBlock((int[])source, sourceOffset, width, height, (int[])operand, operandOffset, operandStride, (int[])target, targetOffset, targetStride);
    }

    public override void ApplyInverse(object source, int sourceOffset, int width, int height, object operand, int operandOffset, int operandStride, object target, int targetOffset, int targetStride)
    {
        SubtractBlock((int[])source, sourceOffset, width, height, (int[])operand, operandOffset, operandStride, (int[])target, targetOffset, targetStride);
    }
}
