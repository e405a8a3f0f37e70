/*
 * Runs a value command by validating its one argument and unquoting it. It then resets through a
 * ResetCommand and applies the value to a ValueTarget, both taken from the service provider.
 */
using Microsoft.Extensions.DependencyInjection;

namespace ZenbeMex.Markup;

internal sealed class ValueCommand : CommandBase
{
    public ValueCommand(CommandContext context) : base(CommandKind.Value, context, 1)
    {
    }

    internal override void Execute()
    {
        ValidateArguments();
        Run(CommandBase.Unquote(GetArguments()[0]));
    }

    internal void Run(string value)
    {
        ResetCommand resetCommand = GetServices().GetRequiredService<ResetCommand>();
        ValueTarget target = GetServices().GetRequiredService<ValueTarget>();
        // The reset runs before the value is applied.
        resetCommand.Execute();
        target.Apply(value);
    }
}
