/*
 * Overrides Fetch to post-process the base result. The value from base.Fetch is passed, with the
 * stored declaration, the reader and GetStored(), to EncryptionWriter.WriteEncryptionInfo, and
 * that call's result is returned.
 */
using System;

/// <exclude/>
internal sealed class BoundTranslator : SelectionProvider
{
    private readonly string declaration;
    private readonly IBufferReader reader;

    public BoundTranslator(string declaration, IBufferReader reader)
    {
        this.declaration = declaration ?? throw new ArgumentNullException(StringTable.Get(1246048495));
        this.reader = reader ?? throw new ArgumentNullException(StringTable.Get(1246048484));
    }

    public override BigNumber2 Fetch(ICipherParameters2 parameters)
    {
        BigNumber2 value = base.Fetch(parameters);
        return EncryptionWriter.WriteEncryptionInfo(declaration, reader, GetStored(), value);
    }
}
