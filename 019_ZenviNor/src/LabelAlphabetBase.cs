/*
 * Creates a LabelAlphabetBase subclass chosen by the shape an EscapedTextDecoder reports and hands
 * it the decoder. Subclasses read the decoder back through GetParameter and supply
 * GetParameterName.
 */
using System;


internal abstract class LabelAlphabetBase
{
  private EscapedTextDecoder decoder;

  public abstract string GetParameterName(int index);

  protected LabelAlphabetBase(EscapedTextDecoder decoder) => this.decoder = decoder;

  protected EscapedTextDecoder GetParameter() => this.decoder;

  /// <summary>
  /// Each supported shape maps to one subclass, and any other shape throws NotSupportedException.
  /// </summary>
  public static LabelAlphabetBase Create(EscapedTextDecoder decoder)
  {
    switch (decoder.GetShape())
    {
      case EscapedTextDecoder.ShapeDescriptor.PreviousEntry:
        return new PreviousEntryProvider(decoder);
      case EscapedTextDecoder.ShapeDescriptor.IntegerBase:
        return new IntegerBaseEncoder(decoder);
      case EscapedTextDecoder.ShapeDescriptor.Label:
        return new LabelFactory(decoder);
      case EscapedTextDecoder.ShapeDescriptor.ColumnName:
        return new ColumnNameProvider(decoder);
      case EscapedTextDecoder.ShapeDescriptor.IndexedName:
        return new IndexedNameProvider(decoder);
      case EscapedTextDecoder.ShapeDescriptor.SortedText:
        return new SortedTextFormatter(decoder);
      default:
        throw new NotSupportedException();
    }
  }
}
