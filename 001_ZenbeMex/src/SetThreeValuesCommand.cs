/// <summary>
/// Reads three arguments, wraps the command target in three operand objects, sets the first two
/// from integer conversions of arguments 0 and 1, and assigns the third from a boolean conversion
/// of argument 2.
/// </summary>
internal sealed class SetThreeValuesCommand : Command
{
    public SetThreeValuesCommand(CommandSource source) : base(CommandKind.SetThreeValues, source, 3)
    {
    }

    internal override void Execute()
    {
        ReadArguments();
        FirstOperand first = new FirstOperand(GetTarget());
        SecondOperand second = new SecondOperand(GetTarget());
        ThirdOperand third = new ThirdOperand(GetTarget());
        first.SetValue(Command.ToInteger(GetArguments()[0]));
        second.SetValue(Command.ToInteger(GetArguments()[1]));
        third.Assign(Command.ToBoolean(GetArguments()[2]));
    }
}
