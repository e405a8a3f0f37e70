/*
 * Declares contracts with no state and no code, so null handling, buffer sizes and call order are
 * left to each implementation. IFontReader is the only public interface; all the others are
 * internal to the assembly.
 */
using System;
using System.IO;

/// <summary>
/// Because it is public, every type in its member signatures, such as FontFormat, must also be
/// public for the code to compile.
/// </summary>
public interface IFontReader
{
    string GetFamilyName();

    FallbackSample GetGlyphMetrics(AccessFlag flag, LookupOptions options);

    double MeasureText(string text, double size, LookupOptions options);

    void ReadFontData(Stream stream);

    EncodedOutput OpenFontProgram(FontFormat format);
}

internal interface IValidatable
{
    bool IsValid();
}

internal interface ILogger
{
    void Log(string message);

    void LogError(string message, Exception exception);

    void LogException(Exception exception);

    void LogWarning(string message);
}

internal interface IBlockProcessor
{
    void Process(byte[] data, PixelFormat2 source, PixelFormat2 target);
}

internal interface IProvider<T>
{
    IStorage<T> Create();
}

internal interface IRenderer
{
    byte[] Render(int first, int second, int third, ImageRegion region);
}

internal interface IStatusFlags
{
    bool IsReady();

    bool IsEnabled();

    bool IsModified();
}

internal interface IVisitor
{
    void Visit(TagVisitor visitor);
}

internal interface ISerializer
{
    void Serialize(object value, BinaryWriter writer);

    object Deserialize(BinaryReader reader);
}

internal interface IWriter2
{
    void Write(object sender, ItemEventArgs args);
}

/// <summary>
/// Extends IDisposable, so whoever holds an instance must release it through Dispose.
/// </summary>
internal interface IPixelBuffer : IDisposable
{
    bool IsDirty();

    void FillInts(int[] buffer, ImageRegion region);

    void FillLongs(long[] buffer, ImageRegion region);
}

internal interface IByteWriter
{
    void WriteBytes(byte[] buffer, int count);
}

internal interface IEnableable
{
    bool IsEnabledState();

    void SetEnabled(bool enabled);
}
