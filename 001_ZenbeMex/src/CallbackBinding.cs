/*
 * Extends KeyBuilder so that each CreateResult result, together with the stored name, the reader
 * and zuk(), passes through EncryptionWriter.WriteEncryptionInfo before it is returned.
 */
using System;
internal sealed class CallbackBinding : KeyBuilder
{
	private readonly string name;
	private readonly IBufferReader reader;
	public CallbackBinding(string name, IBufferReader reader)
	{
		this.name = name ?? throw new ArgumentNullException(StringTable.cgza(1246048465));
		this.reader = reader ?? throw new ArgumentNullException(StringTable.cgza(1246048462));
	}
	public override BigNumber2 CreateResult(ICipherParameters2 parameters)
	{
		BigNumber2 result = base.CreateResult(parameters);
		return EncryptionWriter.WriteEncryptionInfo(name, reader, zuk(), result);
	}
}
