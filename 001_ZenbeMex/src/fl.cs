/*
 * Declares a node visitor that registers nodes, shapes and deferred actions and exposes its
 * HtmlWriter root, path and exporter context. Also declares a result producer, an activatable
 * option set with lookups by index and name, and a digest and MAC contract.
 */
using System.Numerics;
using ZenbeMex;
using ZenbeMex.Drawing;

internal interface INodeVisitor3
{
    HyperlinkKey Adopt(HyperlinkKey key);

    void Insert(Node node);

    void Append(DeferredAction action);

    ShapeLayout AddShape(ShapeBase shape);

    HtmlWriter GetRoot();

    string GetPath();

    HtmlExporter3 GetContext();

    bool IsAttached();
}

internal interface IResultProducer
{
    qkb Produce(KeyMaterial6 key, RandomSource random);
}

internal interface IActivatable
{
    bool IsReady();

    void Activate();

    bool IsBusy();
}

internal interface IOptionSet : IActivatable
{
    string DisplayName { get; }

    bool IsReadOnly { get; }

    int IndexOf(string name);

    /// <summary>
    /// C# makes implementations assign value on every return path, so callers receive a value even
    /// when false is returned and must check the bool before using it.
    /// </summary>
    bool TryGetValue(int index, out object value);

    bool TryGetByName(string name, out object value);

    /// <summary>
    /// Returns an IOptionSet, so calls can be chained; the signature leaves open whether the
    /// receiver itself changes.
    /// </summary>
    IOptionSet WithOption(string name, bool enabled);
}

internal interface IDigest
{
    int GetDigestSize();

    byte[] ComputeDigest(byte[] data);

    int GetBlockSize();

    byte[] ComputeBlock(byte[] data);

    int ComputeMac(byte[] key, byte[] data, byte[] output);

    int ComputeMacWith(byte[] key, byte[] data, byte[] output, RandomSource random);

    void VerifyMac(byte[] key, byte[] data, RandomSource random);

    int GetKeySize();

    int GetIvSize();
}
