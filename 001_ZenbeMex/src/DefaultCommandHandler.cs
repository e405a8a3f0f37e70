/// <summary>
/// Configures its NamedFormat base with a looked-up name, true, the number 4 and empty options.
/// </summary>
internal sealed class DefaultCommandHandler : NamedFormat
{internal DefaultCommandHandler() : base( StringTable.GetString(1247207825),true,new RealNumberToken(4d),new DefaultCommandHandler.CommandOptions() )
	{	}
	private sealed class CommandOptions : IFlagChecker {public CommandOptions(){}}
}
