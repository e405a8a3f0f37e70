/*
 * Chooses between two stack values by comparing two others: the top value and the one beneath it
 * are compared, and one of the next two is pushed back.
 */
#nullable disable
internal sealed class SelectIfEqualOp : NodeVisitorBase
{
  public static readonly SelectIfEqualOp Instance = new SelectIfEqualOp();

  public SelectIfEqualOp()
  {
  }

  public override void Evaluate(EvalStack stack)
  {
    CoordinateValue left = stack.Pop();
    CoordinateValue right = stack.Pop();
    CoordinateValue whenEqual = stack.Pop();
    CoordinateValue otherwise = stack.Pop();
    // The value that is not chosen is discarded, so the stack shrinks by three.
    stack.Push(left.Resolve().IsEqualTo(right.Resolve()) ? whenEqual : otherwise);
  }
}
