/*
 * Rebuilds a function-call token from the operand stack while a formula is parsed. When the
 * reference table lists the function's text, it passes the listed arguments through a Transformer
 * before building the call. EvaluateBytes returns null until some call has had arguments marked,
 * and Reset clears that flag for reuse.
 */
using System.Text;

#nullable disable
internal sealed class FunctionCall : FunctionBase
{
  private bool hasMarkedArguments;
  private readonly Transformer transformer = new Transformer(1);

  internal FunctionCall(BinaryReader2 reader, FormulaParser parser)
    : base(reader, parser)
  {
  }

  public override void Reset()
  {
    base.Reset();
    this.hasMarkedArguments = false;
  }

  public override byte[] EvaluateBytes(bool flag)
  {
    if (!this.hasMarkedArguments)
      return null;
    byte[] bytes = this.aqfx.CompileToBytes(this.aqgf(), (char[]) null, flag);
    // If compilation yields null, the invalid-reference error value is compiled in its place.
    return bytes == null ? this.aqfx.CompileToBytes((Expression2) ErrorValue.InvalidReference, (char[]) null, flag) : bytes;
  }

  internal override string FunctionName() => StringPool.Lookup(-187804586);

  internal override void CallFunction(int argumentCount, int unused)
  {
    // The count includes the function itself, so fewer than 2 means a call with no arguments.
    if (argumentCount < 2)
    {
      this.aqga.Push(this.syh(FunctionToken.CreateCall((Expression2) this.aqga.Pop(), new Expression2[0])));
    }
    else
    {
      Expression2[] arguments = new Expression2[argumentCount - 1];
      // The stack top holds the last argument, so slots fill from the end. With argumentCount 3,
      // index 1 is popped first, then index 0, then the function.
      for (int index = argumentCount - 2; index > -1; --index)
        arguments[index] = (Expression2) this.aqga.Pop();
      Expression2 function = (Expression2) this.aqga.Pop();
      StringBuilder sb = new StringBuilder();
      function.AppendToWithContext((char[]) null, this.aqfx, sb);
      string functionText = sb.ToString();
      int[] referenceIndices = this.aqfx.ReferenceTable.baqv(functionText);
      if (referenceIndices == null || referenceIndices.Length < 1)
      {
        this.aqga.Push(this.syh(FunctionToken.CreateCall(function, arguments)));
      }
      else
      {
        this.hasMarkedArguments = true;
        BitArrayBase marked = BitArrayBase.bglq(arguments.Length);
        // Each index from baqv marks the argument at that position for transformation.
        foreach (int index in referenceIndices)
          marked[index] = true;
        for (int index = arguments.Length - 1; index > -1; --index)
        {
          if (marked[index])
            arguments[index] = arguments[index].Accept(this.transformer);
        }
        this.aqga.Push(this.syh(FunctionToken.CreateCall(function, arguments)));
      }
    }
  }
}
