/*
 * Builds a ParsedBlock from reader input. A non-empty name is read first and registered with the
 * block, then child elements are appended while the reader keeps reporting entries.
 */
using System;

internal sealed class BlockReader : ReaderBase
{
    // Methods.
    private BlockReader(ReaderInput input) : base(input)
    {
    }

    public static ParsedBlock Parse(ReaderInput input)
    {
        BlockReader reader = new BlockReader(input);
        return reader.ReadBlock();
    }

    private ParsedBlock ReadBlock()
    {
        {
            ParsedBlock block = new ParsedBlock();
            string name = dift().aaux(StringTable.cgza(1247139446), string.Empty);
            // A missing or empty name aborts the parse before anything is registered.
            if (string.IsNullOrEmpty(name))
            {
                throw new InvalidOperationException();
            }

            difu().ekmm().cnfo(name, block);
            while (dift().aaux(StringTable.cgza(1247138994)))
            {
                if (dift().aavj() == StringTable.cgza(1247139010))
                {
                    block.endb(ElementFactory2.cgar(difu()));
                }
            }

            return block;
        }
    }
}
