/*
 * Holds a double tag value, read from a ValueReader or unboxed from a boxed double, and boxes it
 * again for dumping.
 */
#nullable disable

[lie]
internal sealed class DoubleTagValue : TagValueBase<double>
{
  public DoubleTagValue(TagValueOwner configuration)
  {
    this.akpw = configuration;
  }

  public override void SetValueFromReader(ValueReader node) => this.Value = node.__n41a6431af040037f46bafe98();

  public override void SetValueFromObject(object value) => this.Value = (double) value;

  internal override object UnboxForDump() => (object) this.Value;
}
