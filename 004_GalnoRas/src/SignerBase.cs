/// <summary>
/// Certificate-chain input that also returns bytes for a FlagHolder.
/// </summary>
internal interface SignerBase : InputItem
{
	byte[] GetBytes(FlagHolder item);
}
