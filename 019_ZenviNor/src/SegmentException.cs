/*
 * An exception derived from JpegException that carries an ErrorKind, set at construction and
 * changeable later. It also holds an optional PngHeader3 array that stays null until SetTables.
 */
using ZenviNor.CadExceptions.ImageFormats;
using System;

internal sealed partial class SegmentException : JpegException
{
  private SegmentException.ErrorKind errorKind;
  private PngHeader3[] tables;

  public SegmentException(string errorMessage, SegmentException.ErrorKind kind)
    : base(errorMessage)
  {
    errorKind = kind;
  }

  public SegmentException(string errorMessage, Exception innerException, SegmentException.ErrorKind kind)
    : base(errorMessage, innerException)
  {
    errorKind = kind;
  }

  public SegmentException.ErrorKind GetErrorKind() => errorKind;

  public void SetErrorKind(SegmentException.ErrorKind value) => errorKind = value;

  internal PngHeader3[] GetTables() => tables;

  internal void SetTables(PngHeader3[] value) => tables = value;
}
