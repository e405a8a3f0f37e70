/*
 * A stream reader that gets its line style by parsing the next token with FractionParser. Its
 * constructors pass the stream, and the optional warning callback and source, straight to
 * ReaderBase2.
 */
using System.IO;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class TextDocumentReader : ReaderBase2
{

    /// <summary>
    /// Nine string pairs are built once from the string table when the type initializes. A repeated
    /// key would make that initializer throw.
    /// </summary>
    private static readonly Dictionary<string, string> valueMap = new Dictionary<string, string>()
    {
        {StringTable2.Lookup(-2076661057), StringTable2.Lookup(-2076661067)}, {StringTable2.Lookup(-2076661052), StringTable2.Lookup(-2076661005)}, {StringTable2.Lookup(-2076432789), StringTable2.Lookup(-2076660417)}, {StringTable2.Lookup(-2076908111), StringTable2.Lookup(-2076660401)},
        {StringTable2.Lookup(-2076887482), StringTable2.Lookup(-2076660332)}, {StringTable2.Lookup(-2076794095), StringTable2.Lookup(-2076660271)}, {StringTable2.Lookup(-2076887546), StringTable2.Lookup(-2076986356)}, {StringTable2.Lookup(-2076887474), StringTable2.Lookup(-2076985880)},
        {StringTable2.Lookup(-2076660718), StringTable2.Lookup(-2076986274)}
    };

    internal TextDocumentReader(Stream stream) : base(stream)
    {
    }

    internal TextDocumentReader(Stream stream, IWarningCallback warningCallback, WarningSource warningSource) : base(stream, warningCallback, warningSource)
    {
    }


    protected override LineStyle ReadLineStyle()
    {
        // Consumes one token from the base reader, so each call moves the read position forward.
        return FractionParser.ParseLineStyle(ReadToken());
    }
}
