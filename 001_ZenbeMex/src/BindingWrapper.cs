/*
 * Binds through the base class, then passes the bound number, together with the name and reader
 * stored at construction, to EncryptionWriter.WriteEncryptionInfo and returns that call's result.
 */
using System;

internal sealed class BindingWrapper : ExpressionRewriter2
{
	private readonly string name;

	private readonly IBufferReader reader;

	public BindingWrapper(string name, IBufferReader reader)
	{
		// Both arguments are required, and a null for either one throws ArgumentNullException in
		// the constructor.
		this.name = name ?? throw new ArgumentNullException(StringTable.cgza(1246048279));
		this.reader = reader ?? throw new ArgumentNullException(StringTable.cgza(1246048268));
	}

	public override BigNumber2 Bind(ICipherParameters2 parameters)
	{
		BigNumber2 bound = base.Bind(parameters);
		return EncryptionWriter.WriteEncryptionInfo(name, reader, zuk(), bound);
	}
}
