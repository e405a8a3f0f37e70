/// <summary>
/// State record holding a label and a short code.
/// </summary>
internal sealed class LabelledShortRecord : StateBase
{
  /// <summary>The label. </summary>
  private ResourceKind label;

  /// <summary>The code value. </summary>
  private short code;

  /// <summary>Initializes a new instance of the <see cref="LabelledShortRecord"/> class. </summary>
  /// <param name="prototype">The prototype.</param>
  internal LabelledShortRecord(StateBase prototype)
    : base(prototype)
  {
  }

  /// <summary>
  /// Gets the label.
  /// </summary>
  /// <returns>The label.</returns>
  internal ResourceKind GetLabel()
  {
    // Both fields start at their defaults; the base constructor is given the prototype but these
    // two are not copied here.
    return this.label;
  }

  /// <summary>
  /// Sets the label.
  /// </summary>
  /// <param name="value">The label.</param>
  internal void SetLabel(ResourceKind value)
  {
    this.label = value;
  }

  /// <summary>
  /// Gets the code.
  /// </summary>
  /// <returns>The code.</returns>
  internal short GetCode()
  {
    return this.code;
  }

  /// <summary>
  /// Sets the code.
  /// </summary>
  /// <param name="value">The code.</param>
  internal void SetCode(short value)
  {
    this.code = value;
  }
}
