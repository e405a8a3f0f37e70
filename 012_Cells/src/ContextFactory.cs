/// <summary>
/// Command handler whose vsq builds an ExecutionContext from the direction flag, the parameters and
/// the stored identifier.
/// </summary>
internal sealed class ContextFactory : CommandHandler
{
	private readonly ObjectIdentifier identifier;

	internal ContextFactory(ObjectIdentifier identifier)
	{
		this.identifier = identifier;
	}

	object CommandHandler.vsq(bool forEncryption, CipherParameters parameters)
	{
		return new ExecutionContext(forEncryption, parameters, identifier);
	}
}
