/*
 * Declares a text formatter that can save to a Stream alongside an IKeyedStore, a CRC contract
 * over a byte range with a seed, and small flush, byte-count and token-check contracts.
 */
using System.Numerics;
using System.IO;

internal interface ITextFormatter
{
    string GetText();

    EmbeddedObjectSource GetOptions();

    string GetLabel();

    string Format(string text);

    string GetSummary();

    void Save(Stream stream, IKeyedStore store);

    bool IsReady();

    int GetCount();

    void SetLevel(int level);

    bool IsEnabled { get; }
}

internal interface ICrcCalculator
{
    int GetCrc();

    int ComputeCrc(byte[] data, int offset, int count, int seed);
}

internal interface IFlushable
{
    void Flush();
}

internal interface IByteCounter
{
    int GetCount();

    void Append(byte[] data, int offset, int count);
}

internal interface ITokenValidator
{
    bool Validate(cfb token);
}
