/*
 * Maps each charstring operator to the command object that runs it against a StreamInflater
 * interpreter. CreateHandler builds a new instance on every call, so no handler object is shared
 * between calls. ObjectFactory is itself a command whose Apply does nothing. It is returned for
 * the escape, reserved and storage operators listed below and for any unlisted operator, so those
 * operators are passed over without error. Several operators share one handler class: the four
 * stem operators, for example, all use SpacingAdjuster.
 */
using System;

#nullable disable
internal class ObjectFactory : CharStringCommand
{
  
  public static ObjectFactory CreateHandler(CharStringOperator operatorKind)
  {
    switch (operatorKind)
    {
      case CharStringOperator.HStem:
      case CharStringOperator.VStem:
      case CharStringOperator.HStemHm:
      case CharStringOperator.VStemHm:
        return new SpacingAdjuster();
      // Every move, line, curve and flex operator, plus DotSection, maps to SelfResetVisitor.
      case CharStringOperator.VMoveTo:
      case CharStringOperator.RLineTo:
      case CharStringOperator.HLineTo:
      case CharStringOperator.VLineTo:
      case CharStringOperator.RRCurveTo:
      case CharStringOperator.RMoveTo:
      case CharStringOperator.HMoveTo:
      case CharStringOperator.RCurveLine:
      case CharStringOperator.RLineCurve:
      case CharStringOperator.VVCurveTo:
      case CharStringOperator.HHCurveTo:
      case CharStringOperator.VHCurveTo:
      case CharStringOperator.HVCurveTo:
      case CharStringOperator.DotSection:
      case CharStringOperator.HFlex:
      case CharStringOperator.Flex:
      case CharStringOperator.HFlex1:
      case CharStringOperator.Flex1:
        return new SelfResetVisitor();
      // ClosePath, the two three-stem operators and SetCurrentPoint also get SelfResetVisitor,
      // through a separate case.
      case CharStringOperator.ClosePath:
      case CharStringOperator.VStem3:
      case CharStringOperator.HStem3:
      case CharStringOperator.SetCurrentPoint:
        return new SelfResetVisitor();
      case CharStringOperator.CallSubr:
        return new CallSubroutineCommand();
      case CharStringOperator.Return:
        return new StateResetter();
      // These operators get the do-nothing ObjectFactory, so interpreting them leaves the
      // interpreter untouched.
      case CharStringOperator.Escape:
      case CharStringOperator.Hsbw:
      case CharStringOperator.VsIndex:
      case CharStringOperator.Blend:
      case CharStringOperator.Reserved17:
      case CharStringOperator.ShortInt:
      case CharStringOperator.Sbw:
      case CharStringOperator.Store:
      case CharStringOperator.Load:
      case CharStringOperator.EscapeReserved19:
      case CharStringOperator.EscapeReserved25:
      case CharStringOperator.EscapeReserved31:
      case CharStringOperator.EscapeReserved32:
        return new ObjectFactory();
      case CharStringOperator.EndChar:
        return new StackOperation();
      case CharStringOperator.HintMask:
      case CharStringOperator.CntrMask:
        return new SequenceNormalizer();
      case CharStringOperator.CallGSubr:
        return new PositionRestorer();
      // From here on, each arithmetic, logic and stack operator has its own class, and the mapping
      // has to be read case by case: for example, Sub goes to LengthDifferenceCodec and Dup goes
      // to PairWriter.
      case CharStringOperator.And:
        return new AndOperator();
      case CharStringOperator.Or:
        return new ReadFlagOperation();
      case CharStringOperator.Not:
        return new FlagInverter();
      case CharStringOperator.Seac:
        return new IntArrayVisitor();
      case CharStringOperator.Abs:
        return new AbsOperation();
      case CharStringOperator.Add:
        return new AddOperation();
      case CharStringOperator.Sub:
        return new LengthDifferenceCodec();
      case CharStringOperator.Div:
        return new DivideOperation();
      case CharStringOperator.Neg:
        return new ReverseOffsetAdjuster();
      case CharStringOperator.Eq:
        return new EqualsOperation();
      // CallOtherSubr and Pop share a single RuleApplier handler.
      case CharStringOperator.CallOtherSubr:
      case CharStringOperator.Pop:
        return new RuleApplier();
      case CharStringOperator.Drop:
        return new ElementVisitor();
      case CharStringOperator.Put:
        return new ArrayElementWriter();
      case CharStringOperator.Get:
        return new IndexSelectionRule();
      case CharStringOperator.IfElse:
        return new ConditionalChooser();
      case CharStringOperator.Random:
        return new OptionsConfigurator();
      case CharStringOperator.Mul:
        return new SizeProductEncoder();
      case CharStringOperator.Sqrt:
        return new SquareRootScaler();
      case CharStringOperator.Dup:
        return new PairWriter();
      case CharStringOperator.Exch:
        return new IntPairCodec();
      case CharStringOperator.Index:
        return new IndexReversalCommand();
      case CharStringOperator.Roll:
        return new PermutationDecoder();
      // Unknown operators fall back to the do-nothing handler rather than throwing.
      default:
        return new ObjectFactory();
    }
  }

  /// <summary>
  /// The empty body is what makes this class the no-op handler for the operators routed to it
  /// above.
  /// </summary>
  public override void Apply(StreamInflater interpreter)
  {
  }
}
