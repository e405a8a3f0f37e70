/*
 * Static wrappers that unpack vector, color and rectangle structs into calls to overloaded static
 * methods such as benh, beni and benj. C# overload resolution picks the target from argument count
 * and types, so one name reaches different targets. Enum constants are cast to types such as qqf,
 * nes or rip for the same reason. The constructor copies the static entry-point tables into
 * inherited fields, and GetSyncRoot supplies the lock object. String queries make two calls: first
 * for a length, then with a StringBuilder sized from it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

internal sealed partial class GraphicsInterop : NativeLibraryHandle
{
    /// <summary>
    /// Creates an instance, which loads the static tables into the base fields, and calls the
    /// inherited aflq on it.
    /// </summary>
    public static void RunNew()
    {
        new GraphicsInterop().aflq();
    }

    public GraphicsInterop()
    {
        // Only array references are assigned, so every instance shares the same three tables.
        nativeIntPointers = GraphicsInterop.entryPoints;
        aflo = GraphicsInterop.entryPointData;
        aflp = GraphicsInterop.entryPointOffsets;
    }

    protected override object GetSyncRoot()
    {
        return GraphicsInterop.syncRoot;
    }

    /// <summary>
    /// Passes only the first three fields, so bolg is not sent; SetColorRgbaInt below passes all
    /// four.
    /// </summary>
    public static void SetColorRgba(gwv color)
    {
        GraphicsInterop.benh(color.bold, color.bole, color.bolf);
    }

    public static void SetColorRgbaInt(gwv color)
    {
        GraphicsInterop.benh(color.bold, color.bole, color.bolf, color.bolg);
    }

    /// <summary>
    /// Sends the three ouc components in field order dfwt, dfwu, dfwv.
    /// </summary>
    public static void SetColor(ouc value)
    {
        GraphicsInterop.benh(value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetColor(eku value)
    {
        GraphicsInterop.benk(value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void SetColor(jgl color)
    {
        GraphicsInterop.benk(color.cfmr, color.cfms, color.cfmt, color.cfmu);
    }

    /// <summary>
    /// Turns each 0 to 255 component into a float fraction before the call: 255 gives 1.0, 128
    /// about 0.502, and 0 gives 0.0.
    /// </summary>
    public static void SetClearColor(gwv color)
    {
        GraphicsInterop.benj((float)color.bold / 255f, (float)color.bole / 255f, (float)color.bolf / 255f, (float)color.bolg / 255f);
    }

    public static void SetClearColor(jgl color)
    {
        GraphicsInterop.benj(color.cfmr, color.cfms, color.cfmt, color.cfmu);
    }

    public static void SetColorRgbaNormalized(gwv color)
    {
        GraphicsInterop.benh((float)color.bold / 255f, (float)color.bole / 255f, (float)color.bolf / 255f, (float)color.bolg / 255f);
    }

    /// <summary>
    /// jgl fields go through unchanged, without the division by 255 that the gwv overload applies.
    /// </summary>
    public static void SetColorRgbaNormalized(jgl color)
    {
        GraphicsInterop.benh(color.cfmr, color.cfms, color.cfmt, color.cfmu);
    }

    /// <summary>
    /// value is a by-value copy on this method's stack, so the pointer to its first field is valid
    /// only during the call.
    /// </summary>
    public unsafe static void SetMaterial(ujt target, qd parameter, eku value)
    {
        GraphicsInterop.beni(target, parameter, &value.aywn);
    }

    public unsafe static void SetMaterial(ujt target, qd parameter, jgl value)
    {
        // Casts the address of the whole struct to float*, so the callee reads the struct's memory
        // from its first byte as floats.
        GraphicsInterop.beni(target, parameter, (float*)(&value));
    }

    public unsafe static void SetLight(crp target, qtz parameter, eku value)
    {
        GraphicsInterop.beni(target, parameter, &value.aywn);
    }

    public unsafe static void SetLight(crp target, qtz parameter, jgl value)
    {
        GraphicsInterop.beni(target, parameter, (float*)(&value));
    }

    public static void SetNormal(ouc value)
    {
        GraphicsInterop.beni(value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetRasterPosition(Point2D2 value)
    {
        GraphicsInterop.benl(value.ektd, value.ekte);
    }

    public static void SetRasterPosition(ouc value)
    {
        GraphicsInterop.benj(value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetRasterPosition(eku value)
    {
        GraphicsInterop.benl(value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void AddVertex(Point2D2 value)
    {
        GraphicsInterop.benn(value.ektd, value.ekte);
    }

    public static void AddVertex(ouc value)
    {
        GraphicsInterop.beno(value.dfwt, value.dfwu, value.dfwv);
    }

    public static void AddVertex(eku value)
    {
        GraphicsInterop.benp(value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void SetTextureCoordinate(Point2D2 value)
    {
        GraphicsInterop.benm(value.ektd, value.ekte);
    }

    public static void SetTextureCoordinate(ouc value)
    {
        GraphicsInterop.benm(value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetTextureCoordinate(eku value)
    {
        GraphicsInterop.beno(value.aywn, value.aywo, value.aywp, value.aywq);
    }

    /// <summary>
    /// The angle goes first, then the three axis components.
    /// </summary>
    public static void Rotate(float angle, ouc axis)
    {
        GraphicsInterop.benn(angle, axis.dfwt, axis.dfwu, axis.dfwv);
    }

    public static void Scale(ouc value)
    {
        GraphicsInterop.benk(value.dfwt, value.dfwu, value.dfwv);
    }

    public static void Translate(ouc value)
    {
        GraphicsInterop.benn(value.dfwt, value.dfwu, value.dfwv);
    }

    /// <summary>
    /// The hvw overloads mirror the ouc ones, using fields bvov, bvow and bvox.
    /// </summary>
    public static void SetNormal(hvw value)
    {
        GraphicsInterop.beni(value.bvov, value.bvow, value.bvox);
    }

    public static void SetRasterPosition(Vector2 value)
    {
        GraphicsInterop.benj(value.fcfu, value.fcfv);
    }

    public static void SetRasterPosition(hvw value)
    {
        GraphicsInterop.benj(value.bvov, value.bvow, value.bvox);
    }

    public static void SetRasterPosition(sov value)
    {
        GraphicsInterop.beni(value.eaaa, value.eaab, value.eaac, value.eaad);
    }

    public static void AddVertex(Vector2 value)
    {
        GraphicsInterop.benl(value.fcfu, value.fcfv);
    }

    public static void AddVertex(hvw value)
    {
        GraphicsInterop.beno(value.bvov, value.bvow, value.bvox);
    }

    public static void AddVertex(sov value)
    {
        GraphicsInterop.benm(value.eaaa, value.eaab, value.eaac, value.eaad);
    }

    public static void SetTextureCoordinate(Vector2 value)
    {
        GraphicsInterop.benk(value.fcfu, value.fcfv);
    }

    public static void SetTextureCoordinate(hvw value)
    {
        GraphicsInterop.benm(value.bvov, value.bvow, value.bvox);
    }

    public static void SetTextureCoordinate(sov value)
    {
        GraphicsInterop.benl(value.eaaa, value.eaab, value.eaac, value.eaad);
    }

    /// <summary>
    /// The double angle comes before the three axis fields, as in the float version.
    /// </summary>
    public static void Rotate(double angle, hvw axis)
    {
        GraphicsInterop.benk(angle, axis.bvov, axis.bvow, axis.bvox);
    }

    public static void Scale(hvw value)
    {
        GraphicsInterop.benk(value.bvov, value.bvow, value.bvox);
    }

    public static void Translate(hvw value)
    {
        GraphicsInterop.benn(value.bvov, value.bvow, value.bvox);
    }

    /// <summary>
    /// The ref overloads read the same fields as the by-value ones; passing by ref only avoids
    /// copying the struct into the call.
    /// </summary>
    [CLSCompliant(false)]
    public static void SetUniform(int location, ref Point2D2 value)
    {
        GraphicsInterop.beni(location, value.ektd, value.ekte);
    }

    [CLSCompliant(false)]
    public static void SetUniform(int location, ref ouc value)
    {
        GraphicsInterop.benh(location, value.dfwt, value.dfwu, value.dfwv);
    }

    [CLSCompliant(false)]
    public static void SetUniform(int location, ref eku value)
    {
        GraphicsInterop.benh(location, value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void SetUniform(int location, Point2D2 value)
    {
        GraphicsInterop.beni(location, value.ektd, value.ekte);
    }

    public static void SetUniform(int location, ouc value)
    {
        GraphicsInterop.benh(location, value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetUniform(int location, eku value)
    {
        GraphicsInterop.benh(location, value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void SetUniform(int location, jgl value)
    {
        GraphicsInterop.benh(location, value.cfmr, value.cfms, value.cfmt, value.cfmu);
    }

    /// <summary>
    /// doa supplies three components from fields and the fourth from its atre() method.
    /// </summary>
    public static void SetUniform(int location, doa value)
    {
        GraphicsInterop.benh(location, value.fjst, value.fjsu, value.fjsv, value.atre());
    }

    /// <summary>
    /// Same as SetUniform, with the program passed first, ahead of the location.
    /// </summary>
    [CLSCompliant(false)]
    public static void SetProgramUniform(int program, int location, ref Point2D2 value)
    {
        GraphicsInterop.benh(program, location, value.ektd, value.ekte);
    }

    [CLSCompliant(false)]
    public static void SetProgramUniform(int program, int location, ref ouc value)
    {
        GraphicsInterop.benh(program, location, value.dfwt, value.dfwu, value.dfwv);
    }

    [CLSCompliant(false)]
    public static void SetProgramUniform(int program, int location, ref eku value)
    {
        GraphicsInterop.benh(program, location, value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void SetProgramUniform(int program, int location, Point2D2 value)
    {
        GraphicsInterop.benh(program, location, value.ektd, value.ekte);
    }

    public static void SetProgramUniform(int program, int location, ouc value)
    {
        GraphicsInterop.benh(program, location, value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetProgramUniform(int program, int location, eku value)
    {
        GraphicsInterop.benh(program, location, value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void SetProgramUniform(int program, int location, jgl value)
    {
        GraphicsInterop.benh(program, location, value.cfmr, value.cfms, value.cfmt, value.cfmu);
    }

    public static void SetProgramUniform(int program, int location, doa value)
    {
        GraphicsInterop.benh(program, location, value.fjst, value.fjsu, value.fjsv, value.atre());
    }

    /// <summary>
    /// Reads a length for the program with the 35722 query, then allocates twice that many
    /// characters, or 1 when it is 0. The capacity is passed as the buffer size. Example: a
    /// reported 16 gives a 32-character buffer.
    /// </summary>
    public static string GetActiveAttribute(int program, int index, out int size, out gam type)
    {
        int num;
        GraphicsInterop.benh(program, (qqf)35722, out num);
        StringBuilder stringBuilder = new StringBuilder((num == 0) ? 1 : (num * 2));
        GraphicsInterop.benh(program, index, stringBuilder.Capacity, out num, out size, out type, stringBuilder);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Same pattern with the 35719 query, but the buffer equals the reported length rather than
    /// twice it; a report of 0 still gives one character.
    /// </summary>
    public static string GetActiveUniform(int program, int index, out int size, out ugs type)
    {
        int num;
        GraphicsInterop.benh(program, (qqf)35719, out num);
        StringBuilder stringBuilder = new StringBuilder((num == 0) ? 1 : num);
        GraphicsInterop.benh(program, index, stringBuilder.Capacity, out num, out size, out type, stringBuilder);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Uses the same 35719 query as GetActiveUniform with the doubled buffer, then fills it through
    /// beni with the index.
    /// </summary>
    public static string GetStringPropertyLength(int program, int index)
    {
        int num;
        GraphicsInterop.benh(program, (qqf)35719, out num);
        StringBuilder stringBuilder = new StringBuilder((num == 0) ? 1 : (num * 2));
        GraphicsInterop.beni(program, index, stringBuilder.Capacity, out num, stringBuilder);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Queries with 35381, doubles the result for the buffer, and fills it through benh.
    /// </summary>
    public static string GetStringPropertyCapacity(int program, int index)
    {
        int num;
        GraphicsInterop.benh(program, (qqf)35381, out num);
        StringBuilder stringBuilder = new StringBuilder((num == 0) ? 1 : (num * 2));
        GraphicsInterop.benh(program, index, stringBuilder.Capacity, out num, stringBuilder);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Sends one string whose length comes from value.Length. num lives on the stack, so &amp;num
    /// stays valid for the call. A null value throws NullReferenceException before any call is
    /// made.
    /// </summary>
    public unsafe static void SetStringValue(int handle, string value)
    {
        int num = value.Length;
        GraphicsInterop.benh((uint)handle, 1, new string[]
        {
            value
        }, &num);
    }

    public static string GetStringValue(int handle)
    {
        string text;
        GraphicsInterop.GetStringValue(handle, out text);
        return text;
    }

    /// <summary>
    /// A reported length of 0 returns string.Empty without the second call. Otherwise the buffer is
    /// twice the length, and num is passed by address.
    /// </summary>
    public unsafe static void GetStringValue(int handle, out string value)
    {
        int num;
        GraphicsInterop.benh(handle, (nes)35716, out num);
        if (num == 0)
        {
            value = string.Empty;
            return;
        }
        StringBuilder stringBuilder = new StringBuilder(num * 2);
        GraphicsInterop.benj((uint)handle, stringBuilder.Capacity, &num, stringBuilder);
        value = stringBuilder.ToString();
    }

    public static string GetStringValueUnicode(int handle)
    {
        string text;
        GraphicsInterop.GetStringValueUnicode(handle, out text);
        return text;
    }

    /// <summary>
    /// Differs from GetStringValue only in casting 35716 to qqf instead of nes and reading through
    /// benh instead of benj, which selects other overloads.
    /// </summary>
    public unsafe static void GetStringValueUnicode(int handle, out string value)
    {
        int num;
        GraphicsInterop.benh(handle, (qqf)35716, out num);
        if (num == 0)
        {
            value = string.Empty;
            return;
        }
        StringBuilder stringBuilder = new StringBuilder(num * 2);
        GraphicsInterop.benh((uint)handle, stringBuilder.Capacity, &num, stringBuilder);
        value = stringBuilder.ToString();
    }

    /// <summary>
    /// Converts the enum to int and passes it after the constant 36000 cast to rip.
    /// </summary>
    public static void SetFlag(gw value)
    {
        GraphicsInterop.benh((rip)36000, (int)value);
    }

    [CLSCompliant(false)]
    public static void SetVertexAttribute(int index, ref Point2D2 value)
    {
        GraphicsInterop.benj(index, value.ektd, value.ekte);
    }

    [CLSCompliant(false)]
    public static void SetVertexAttribute(int index, ref ouc value)
    {
        GraphicsInterop.beni(index, value.dfwt, value.dfwu, value.dfwv);
    }

    [CLSCompliant(false)]
    public static void SetVertexAttribute(int index, ref eku value)
    {
        GraphicsInterop.beni(index, value.aywn, value.aywo, value.aywp, value.aywq);
    }

    public static void SetVertexAttribute(int index, Point2D2 value)
    {
        GraphicsInterop.benj(index, value.ektd, value.ekte);
    }

    public static void SetVertexAttribute(int index, ouc value)
    {
        GraphicsInterop.beni(index, value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetVertexAttribute(int index, eku value)
    {
        GraphicsInterop.beni(index, value.aywn, value.aywo, value.aywp, value.aywq);
    }

    /// <summary>
    /// The rfs value goes first, followed by the struct's components in field order.
    /// </summary>
    public static void SetMultiTextureCoordinate(rfs unit, ref Point2D2 value)
    {
        GraphicsInterop.benh(unit, value.ektd, value.ekte);
    }

    public static void SetMultiTextureCoordinate(rfs unit, ref ouc value)
    {
        GraphicsInterop.benh(unit, value.dfwt, value.dfwu, value.dfwv);
    }

    public static void SetMultiTextureCoordinate(rfs unit, ref eku value)
    {
        GraphicsInterop.benh(unit, value.aywn, value.aywo, value.aywp, value.aywq);
    }

    [CLSCompliant(false)]
    public static void SetVertexAttribute(int index, ref Vector2 value)
    {
        GraphicsInterop.benk(index, value.fcfu, value.fcfv);
    }

    [CLSCompliant(false)]
    public static void SetVertexAttribute(int index, ref hvw value)
    {
        GraphicsInterop.beni(index, value.bvov, value.bvow, value.bvox);
    }

    [CLSCompliant(false)]
    public static void SetVertexAttribute(int index, ref sov value)
    {
        GraphicsInterop.beni(index, value.eaaa, value.eaab, value.eaac, value.eaad);
    }

    public static void SetVertexAttribute(int index, Vector2 value)
    {
        GraphicsInterop.benk(index, value.fcfu, value.fcfv);
    }

    public static void SetVertexAttribute(int index, hvw value)
    {
        GraphicsInterop.beni(index, value.bvov, value.bvow, value.bvox);
    }

    public static void SetVertexAttribute(int index, sov value)
    {
        GraphicsInterop.beni(index, value.eaaa, value.eaab, value.eaac, value.eaad);
    }

    public static void SetMultiTextureCoordinate(rfs unit, ref Vector2 value)
    {
        GraphicsInterop.benh(unit, value.fcfu, value.fcfv);
    }

    public static void SetMultiTextureCoordinate(rfs unit, ref hvw value)
    {
        GraphicsInterop.benh(unit, value.bvov, value.bvow, value.bvox);
    }

    public static void SetMultiTextureCoordinate(rfs unit, ref sov value)
    {
        GraphicsInterop.benh(unit, value.eaaa, value.eaab, value.eaac, value.eaad);
    }

    /// <summary>
    /// Arguments go in the order aphp, aphm, aphn, apho; keep that order when editing, since the
    /// overload only sees positions.
    /// </summary>
    [CLSCompliant(false)]
    public static void SetRectangle(LayoutPair bounds)
    {
        GraphicsInterop.benm(bounds.aphp(), bounds.aphm(), bounds.aphn(), bounds.apho());
    }

    /// <summary>
    /// MessageHandler values are passed as enln, enlk, enll, enlm in that order.
    /// </summary>
    [CLSCompliant(false)]
    public static void SetRectangle(MessageHandler bounds)
    {
        GraphicsInterop.benk(bounds.enln(), bounds.enlk(), bounds.enll(), bounds.enlm());
    }

    [CLSCompliant(false)]
    public static void SetRectangle(ref LayoutPair bounds)
    {
        GraphicsInterop.benm(bounds.aphp(), bounds.aphm(), bounds.aphn(), bounds.apho());
    }

    [CLSCompliant(false)]
    public static void SetRectangle(ref MessageHandler bounds)
    {
        GraphicsInterop.benk(bounds.enln(), bounds.enlk(), bounds.enll(), bounds.enlm());
    }

    /// <summary>
    /// The int offset is widened to IntPtr as a number, not turned into an address: 12 becomes
    /// IntPtr 12.
    /// </summary>
    public static void SetVertexPointer(int size, cuf type, int stride, int offset)
    {
        GraphicsInterop.benh(size, type, stride, (IntPtr)offset);
    }

    public static void SetNormalPointer(nhw type, int stride, int offset)
    {
        GraphicsInterop.benh(type, stride, (IntPtr)offset);
    }

    public static void SetIndexPointer(nli type, int stride, int offset)
    {
        GraphicsInterop.benh(type, stride, (IntPtr)offset);
    }

    public static void SetColorPointer(int size, ut type, int stride, int offset)
    {
        GraphicsInterop.benh(size, type, stride, (IntPtr)offset);
    }

    public static void SetFogCoordinatePointer(ulf type, int stride, int offset)
    {
        GraphicsInterop.benh(type, stride, (IntPtr)offset);
    }

    public static void SetHandle(int stride, int offset)
    {
        GraphicsInterop.benh(stride, (IntPtr)offset);
    }

    public static void SetTextureCoordinatePointer(int size, uik type, int stride, int offset)
    {
        GraphicsInterop.benh(size, type, stride, (IntPtr)offset);
    }

    /// <summary>
    /// normalized passes through as a bool ahead of stride, and offset is widened to IntPtr like
    /// the other pointer setters.
    /// </summary>
    public static void SetVertexAttributePointer(int index, int size, nfj type, bool normalized, int stride, int offset)
    {
        GraphicsInterop.benh(index, size, type, normalized, stride, (IntPtr)offset);
    }

    /// <summary>
    /// Always starts at 0,0 and takes the other two values from blup() and bluq().
    /// </summary>
    public static void SetViewport(FieldLayoutInfo size)
    {
        GraphicsInterop.benq(0, 0, size.blup(), size.bluq());
    }

    public static void SetViewport(GridPosition origin, FieldLayoutInfo size)
    {
        GraphicsInterop.benq(origin.GetX(), origin.GetY(), size.blup(), size.bluq());
    }

    /// <summary>
    /// Takes all four values from enle through enlh, a different getter set from the one
    /// SetRectangle uses.
    /// </summary>
    public static void SetViewport(MessageHandler bounds)
    {
        GraphicsInterop.benq(bounds.enle(), bounds.enlf(), bounds.enlg(), bounds.enlh());
    }

    /// <summary>
    /// Copies the gwv fields unchanged into a local jgl and passes the address of its first field,
    /// valid only during the call.
    /// </summary>
    public unsafe static void SetTextureEnvironment(quy target, csn parameter, gwv color)
    {
        jgl jgl = new jgl(color.bold, color.bole, color.bolf, color.bolg);
        GraphicsInterop.beni(target, parameter, &jgl.cfmr);
    }

    public unsafe static void SetTextureEnvironment(quy target, csn parameter, jgl color)
    {
        GraphicsInterop.beni(target, parameter, &color.cfmr);
    }

    /// <summary>
    /// The ujj value is recast to coz; enabling calls benh and disabling calls beni with it.
    /// </summary>
    public static void EnableCapability(ujj capability)
    {
        GraphicsInterop.benh((coz)capability);
    }

    public static void DisableCapability(ujj capability)
    {
        GraphicsInterop.beni((coz)capability);
    }

    /// <summary>
    /// The overloads differ only in how indices and results travel: arrays, with [Out] marking the
    /// results as written by the call, a single ref/out pair, or raw pointers. Each overload
    /// recasts qwo to qpj.
    /// </summary>
    public static void GetActiveUniforms(int program, int count, int[] indices, qwo parameter, [Out] int[] values)
    {
        GraphicsInterop.benh(program, count, indices, (qpj)parameter, values);
    }

    public static void GetActiveUniforms(int program, int count, ref int indices, qwo parameter, out int values)
    {
        GraphicsInterop.benh(program, count, ref indices, (qpj)parameter, out values);
    }

    [CLSCompliant(false)]
    public unsafe static void GetActiveUniforms(int program, int count, int* indices, qwo parameter, [Out] int* values)
    {
        GraphicsInterop.benh(program, count, indices, (qpj)parameter, values);
    }

    [CLSCompliant(false)]
    public static void GetActiveUniforms(uint program, int count, uint[] indices, qwo parameter, [Out] int[] values)
    {
        GraphicsInterop.benh(program, count, indices, (qpj)parameter, values);
    }

    [CLSCompliant(false)]
    public static void GetActiveUniforms(uint program, int count, ref uint indices, qwo parameter, out int values)
    {
        GraphicsInterop.benh(program, count, ref indices, (qpj)parameter, out values);
    }

    [CLSCompliant(false)]
    public unsafe static void GetActiveUniforms(uint program, int count, uint* indices, qwo parameter, [Out] int* values)
    {
        GraphicsInterop.benh(program, count, indices, (qpj)parameter, values);
    }

    /// <summary>
    /// jlz values are recast to cyr and qyv to reach the matching benh overload. Results arrive in
    /// an array, an out long, or through a pointer.
    /// </summary>
    public static void GetLongValues(jlz target, jlz parameter, [Out] long[] values)
    {
        GraphicsInterop.benh((cyr)target, (qyv)parameter, values);
    }

    public static void GetLongValues(jlz target, jlz parameter, out long value)
    {
        GraphicsInterop.benh((cyr)target, (qyv)parameter, out value);
    }

    [CLSCompliant(false)]
    public unsafe static void GetLongValues(jlz target, jlz parameter, [Out] long* values)
    {
        GraphicsInterop.benh((cyr)target, (qyv)parameter, values);
    }

    /// <summary>
    /// Goes through the static fev member's bgqf, recasting the three jlz arguments to gkd, kcd and
    /// qth; the overload below takes a uint start.
    /// </summary>
    public static void CallExtension(jlz target, jlz mode, int start, int count, jlz kind)
    {
        GraphicsInterop.fev.bgqf((gkd)target, (kcd)mode, start, count, (qth)kind);
    }

    [CLSCompliant(false)]
    public static void CallExtension(jlz target, jlz mode, uint start, int count, jlz kind)
    {
        GraphicsInterop.fev.bgqf((gkd)target, (kcd)mode, start, count, (qth)kind);
    }

    private static readonly object syncRoot = null;

    /// <summary>
    /// The constructor copies these references into every instance.
    /// </summary>
    private static nint[] entryPoints = null;

    private static byte[] entryPointData = null;

    private static int[] entryPointOffsets = null;
}
