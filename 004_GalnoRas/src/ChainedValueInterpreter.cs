/*
 * Composes two ValueInterpreter instances into one, so a value is converted by the first and then
 * by the second, and converted back in the reverse order. The descriptor is read from the first
 * interpreter but written to both of them. The reported interpreted type comes from the second
 * interpreter, because its output is the chain's final value.
 */
using GalnoRas.Metadata.Common;
using System.Diagnostics;

/// <summary>
/// Chains two interpreters: a value is interpreted by the first interpreter and then by the second one.
/// </summary>
internal class ChainedValueInterpreter : ValueInterpreter
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ValueInterpreter firstInterpreter;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ValueInterpreter secondInterpreter;

  internal ChainedValueInterpreter(
    ValueInterpreter first,
    ValueInterpreter second)
  {
    this.SetFirstInterpreter(first);
    this.SetSecondInterpreter(second);
  }

  public override MetadataPropertyType InterpretedValueType
  {
    get
    {
      // The chain's final value comes out of the second interpreter, so its type is the chain's
      // type.
      return this.SecondInterpreter().InterpretedValueType;
    }
  }

  internal override PropertyDescriptor GetDescriptor()
  {
    return this.FirstInterpreter().GetDescriptor();
  }

  internal override void SetDescriptor(PropertyDescriptor descriptor)
  {
    // Both interpreters get the same descriptor so that each stage works against the same
    // property.
    this.FirstInterpreter().SetDescriptor(descriptor);
    this.SecondInterpreter().SetDescriptor(descriptor);
  }

  internal ValueInterpreter FirstInterpreter()
  {
    return this.firstInterpreter;
  }

  private void SetFirstInterpreter(ValueInterpreter interpreter) => this.firstInterpreter = interpreter;

  internal ValueInterpreter SecondInterpreter()
  {
    return this.secondInterpreter;
  }

  private void SetSecondInterpreter(ValueInterpreter interpreter) => this.secondInterpreter = interpreter;

  internal override PropertyValue ConvertToInterpretedValue(
    PropertyValue value)
  {
    // The forward path is the first interpreter, then the second, with the first one's output fed
    // straight into the second.
    return this.SecondInterpreter().ToInterpretedValue(this.FirstInterpreter().ToInterpretedValue(value));
  }

  internal override PropertyValue ConvertToSourceValue(
    PropertyValue value)
  {
    // The reverse path undoes the second interpreter first and then the first, which mirrors
    // ConvertToInterpretedValue.
    return this.FirstInterpreter().ToSourceValue(this.SecondInterpreter().ToSourceValue(value));
  }
}
