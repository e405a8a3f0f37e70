/*
 * Broad contract, mostly overloads of Apply, over NodeRange2 ranges and untyped objects: it
 * imports from bytes, a stream, an object or a string under an ImportMode, inserts images under a
 * FitMode, reads, resolves and converts values, and registers objects. It can be enabled or
 * disabled and exposes a hook, a target Type and a current object.
 */
using System.Runtime.InteropServices;
using System;

/// <summary>
/// ComVisible(false) hides this interface from COM clients.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal interface ISerializer
{
    void SetEnabled(bool p0);

    string Describe(NodeRange2 p0);

    [MarkerAttribute2(true)]
    void Apply(NodeRange2 p0, System.Collections.IDictionary p1, object p2);

    [MarkerAttribute2(true)]
    void Apply(object p0, object p1, bool p2);

    [MarkerAttribute2(true)]
    bool Import(object p0, byte[] p1, ImportMode p2, object p3);

    [MarkerAttribute2(true)]
    bool Import(object p0, System.IO.Stream p1, ImportMode p2, object p3);

    [MarkerAttribute2(true)]
    bool Import(object p0, object p1, ImportMode p2, object p3);

    /// <summary>
    /// Unlike the three bool-returning Import overloads above, the string overload returns an
    /// ImportResult.
    /// </summary>
    [MarkerAttribute2(true)]
    ImportResult Import(object p0, string p1, ImportMode p2, object p3);

    [MarkerAttribute2(true)]
    void InsertImage(object p0, FitMode p1, byte[] p2);

    [MarkerAttribute2(true)]
    void InsertImage(object p0, FitMode p1, System.IO.Stream p2);

    [MarkerAttribute2(true)]
    void InsertImage(object p0, FitMode p1, System.Drawing.Image p2);

    /// <summary>
    /// Of the four InsertImage overloads only this string one returns a bool; the others return
    /// nothing.
    /// </summary>
    [MarkerAttribute2(true)]
    bool InsertImage(object p0, FitMode p1, string p2);

    [MarkerAttribute2(true)]
    void Apply(object p0, string p1, string p2);

    void ReadPair(object p0, string p1, string p2);

    /// <summary>
    /// An argument statically typed as NodeRange2 selects this overload over Apply(object, string);
    /// a value typed only as object goes to the other.
    /// </summary>
    [MarkerAttribute2(true)]
    void Apply(NodeRange2 p0, string p1);

    [MarkerAttribute2(true)]
    void Apply(System.Collections.IEnumerable p0, bool p1);

    [MarkerAttribute2(true)]
    void Apply(object p0, bool p1);

    void Apply(object p0, SeriesFlags[] p1);

    void Apply(int p0, object p1, object p2, object p3, System.Drawing.Color p4);

    void Apply(int p0, System.Drawing.Color p1);

    void Apply();

    void Apply(int p0);

    void Reset();

    void Clear();

    [MarkerAttribute2(true)]
    object Apply(LabelType p0, object p1);

    [MarkerAttribute2(true)]
    void Apply(object p0, object p1);

    [MarkerAttribute2(true)]
    void Apply(NodeRange2 p0, object p1);

    [MarkerAttribute2(true)]
    void ReadNode(NodeRange2 p0);

    [MarkerAttribute2(true)]
    void Apply(NodeRange2 p0, System.Drawing.Color p1);

    /// <summary>
    /// Dispose is an ordinary member here, since ISerializer does not inherit System.IDisposable.
    /// </summary>
    [MarkerAttribute2(true)]
    void Dispose();

    object Apply(object p0);

    object Decode(object p0);

    void Register(object p0);

    void Unregister(object p0);

    void ReadFlag(object p0, object p1, bool p2);

    string TypeName(object p0);

    int Length(object p0);

    int Count(object p0);

    int Index(object p0);

    int Depth(object p0);

    object Resolve(object p0);

    object Convert(object p0);

    [MarkerAttribute2(true)]
    void Apply(object p0, string p1);

    ISerializerHook Hook();

    System.Type TargetType();

    bool IsEnabled();

    object Current();
}
