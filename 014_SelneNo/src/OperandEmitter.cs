/// <summary>
/// Before the base ScriptElement visit runs, this pushes its font and then its value onto the
/// context's operand stack, so the value ends up on top.
/// </summary>
internal sealed class OperandEmitter(
  FontSpec2 font,
  object value,
  ArrayValue elements,
  string name,
  char delimiter = '\0') : ScriptElement(elements, name, delimiter)
{
  private readonly FontSpec2 font = font;
  private readonly object value = value;

  public override void Visit(PostScriptContext context)
  {
    ObjectStack operands = context.Operands;
    operands.Push((object) this.font);
    operands.Push(this.value);
    base.Visit(context);
  }
}
