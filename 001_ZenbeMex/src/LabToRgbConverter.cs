/*
 * Holds two independent classes. LabToRgbConverter turns Lab into Pelvilia values and then into
 * RGB through three 1501-entry gamma lookup tables. SetProfile fills those tables and the white
 * point, and both conversions read them. ArchiveHeaderWriter writes a fixed-layout header whose
 * entry slots start as zeros. It records where each slot begins, and each later PatchEntryOffset
 * call fills the next slot with the current stream position.
 */
using System;

/// <summary>
/// Converts Lab to PELVILIA against a white point, and PELVILIA to RGB through a profile matrix and gamma
/// tables. SetProfile must run before either conversion.
/// </summary>
internal sealed class LabToRgbConverter
{
    /// <summary>
    /// steps splits each channel's range into 1500 intervals, which is why every table has 1501
    /// entries, indexed 0 to 1500.
    /// </summary>
    private int steps;
    private float redStep;
    private float greenStep;
    private float blueStep;
    private float whiteX;
    private float whiteY;
    private float whiteZ;
    private ColorProfile profile;
    private float[] redTable = new float[1501];
    private float[] greenTable = new float[1501];
    private float[] blueTable = new float[1501];
    
    public LabToRgbConverter()
    {
    }
    /// <summary>
    /// Entry i of each table is levels × (i/1500)^(1/gamma). Example: with gamma 2.2 and 255
    /// levels, entry 750 is 255 × 0.5^0.4545 ≈ 186.1. Each step is the channel's max minus min
    /// divided by 1500, which maps that range onto the table indexes. d must hold at least three
    /// values, the white point's X, Y and Z.
    /// </summary>
    public void SetProfile(ColorProfile XYZc, float[] d)
    {
        steps = 1500;
        profile = XYZc;
        double exponent = 1.0 / profile.RedGamma;
        redStep = (profile.MaxRed - profile.MinRed)/steps;
        for (int i = 0; i <= steps; i++)
        {
            redTable[i] = profile.RedLevels * (float)Math.Pow((double)i/steps, exponent);
        }

        exponent = 1.0 / profile.GreenGamma;
        greenStep = (profile.MaxGreen - profile.MinGreen) / steps;
        for (int i = 0; i <= steps; i++)
        {
            greenTable[i] = profile.GreenLevels * (float)Math.Pow((double)i / steps, exponent);
        }

        exponent = 1.0 / profile.BlueGamma;
        blueStep = (profile.MaxBlue - profile.MinBlue) / steps;
        for (int i = 0; i <= steps; i++)
        {
            blueTable[i] = profile.BlueLevels * (float)Math.Pow((double)i / steps, exponent);
        }
        // Gets whitepoint
        whiteX = d[0];
        whiteY = d[1];
        whiteZ = d[2];
    }
    public void ConvertLabToPelvilia(int L, int a, int b, out float X, out float Y, out float Z)
    {
        // L is scaled from 0–255 to 0–100. Example: L = 255 gives 100, so fX = 116/116 = 1 and Y
        // equals whiteY.
        float fL = L * 100f / 255f;
        float fX;
        if (fL < 8.856f)
        {
            Y = (fL * whiteY) / 903.292f;
            fX = 7.787f * (Y / whiteY) + (16.0f/116.0f);
        }
        else
        {
            fX = (fL + 16.0f)/116.0f;
            Y = whiteY * fX * fX * fX;
        }
        // fY here holds the X term; the same variable is reused later for the Z term. Below 0.2069
        // the linear inverse (f − 0.13793)/7.787 is used, and above it the cube. Example: a = b =
        // 0 makes both terms equal fX, so X/whiteX and Z/whiteZ equal Y/whiteY. For L = 255 the
        // output is exactly the white point.
        float fY = (float)a / 500.0f + fX;
        if (fY < 0.2069f)
        {
            X = whiteX * (fY - 0.13793f) / 7.787f;
        }
        else
        {
            X = whiteX * fY * fY * fY;
        }
        fY = fX - (float)b / 200.0f;
        if (fY < 0.2069f)
        {
            Z = whiteZ * (fY - 0.13793f) / 7.787f;
        }
        else
        {
            Z = whiteZ * fY * fY * fY;
        }

    }
    /// <summary>
    /// Despite their names, the outputs L, a and b receive the red, green and blue levels. The
    /// profile matrix is read as three rows of three.
    /// </summary>
    public void ConvertPelviliaToRgb(float X, float Y, float Z, out  int L, out  int a, out  int b)
    {
        float rD65 = profile.Matrix[0][0] * X + profile.Matrix[0][1] * Y + profile.Matrix[0][2] * Z;
        float gD65 = profile.Matrix[1][0] * X + profile.Matrix[1][1] * Y + profile.Matrix[1][2] * Z;
        float bD65 = profile.Matrix[2][0] * X + profile.Matrix[2][1] * Y + profile.Matrix[2][2] * Z;
        // Clipping
        rD65 = Math.Max(rD65, profile.MinRed);
        gD65 = Math.Max(gD65, profile.MinGreen);
        bD65 = Math.Max(bD65, profile.MinBlue);
        rD65 = Math.Min(rD65, profile.MaxRed);
        gD65 = Math.Min(gD65, profile.MaxGreen);
        bD65 = Math.Min(bD65, profile.MaxBlue);
        // Computes indexes
        int pos = (int)((rD65 - profile.MinRed) / redStep);
        // The cast truncates toward zero. Clamping keeps the index at 0 or above, and Math.Min
        // stops float rounding at the channel maximum from giving an index past 1500. Example: a
        // red value halfway between MinRed and MaxRed gives index 750.
        pos = Math.Min(steps, pos);
        L = Round(redTable[pos]);
        pos = (int)((gD65 - profile.MinGreen) / greenStep);
        pos = Math.Min(steps, pos);
        a = Round(greenTable[pos]);
        pos = (int)((bD65 - profile.MinBlue) / blueStep);
        pos = Math.Min(steps, pos);
        b = Round(blueTable[pos]);
        // Each output is capped at its channel's level count, whatever the table entry rounded to.
        L = Math.Min(L, profile.RedLevels);
        a = Math.Min(a, profile.GreenLevels);
        b = Math.Min(b, profile.BlueLevels);
    }
    /// <summary>
    /// Rounds half away from zero: 2.5 gives 3 and −2.5 gives −3. The sum is computed in double and
    /// then truncated by the int cast.
    /// </summary>
    static private int Round(float d)
    {
        return (int) (d>0f ? d + 0.5 : d - 0.5);
    }
}
/// <summary>
/// The entry count written by WriteHeader sets how many slots PatchEntryOffset can fill. entryIndex
/// starts at 0 and moves forward by one per patch.
/// </summary>
internal sealed class ArchiveHeaderWriter
{
    private readonly RecordWriter5 writer;
    private readonly IntList entryPositions = new IntList();
    internal ArchiveHeaderWriter(RecordWriter5 bw)
    {
        writer = bw;
    }
    /// <summary>
    /// Writes, in this order: a 32-byte name, two WriteInt16 zeros, the same timestamp three times,
    /// three zero uints, a fixed 64-bit constant, two zero uints, the entry count, a slot of two
    /// zero uints for each entry, and a final WriteInt16 zero.
    /// </summary>
    internal void WriteHeader(string name, DateTime timestamp, int entryCount)
    {
        WriteName(name);
        writer.WriteInt16(0);
        writer.WriteInt16(0);
        WriteTimestamp(timestamp);
        WriteTimestamp(timestamp);
        WriteTimestamp(timestamp);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(0u);
        writer.Write(4778124914501567049L);
        writer.Write(0u);
        writer.Write(0u);

        writer.WriteInt16(entryCount);
        for (int i = 0; i < entryCount; i++)
        {
            // The recorded position is the first uint of the slot, which is the value
            // PatchEntryOffset later overwrites. It is cast to int, so it assumes the stream
            // position fits in that range.
            entryPositions.Add((int) writer.GetStream().Position);
            writer.Write(0u);
            writer.Write(0u);
        }
        writer.WriteInt16(0);
    }
    /// <summary>
    /// Saves the current position, seeks to the next unfilled slot, writes the saved position there
    /// as a uint, then seeks back so writing can continue. Example: calling it just before the
    /// first entry's data fills slot 0 with that data's offset. Each call uses the next slot, so
    /// the calls must come in entry order.
    /// </summary>
    internal void PatchEntryOffset()
    {
        long curPos = writer.GetStream().Position;
        writer.GetStream().Position = entryPositions[GetEntryIndex()];

        int dfPos = GetEntryIndex() + 1;
        SetEntryIndex(dfPos);
        writer.Write((uint) curPos);

        writer.GetStream().Position = curPos;
    }

    private int entryIndex;

    internal int GetEntryIndex()
    {
        return entryIndex;
    }

    private void SetEntryIndex(int d)
    {
        entryIndex = d;
    }
    /// <summary>
    /// The field is always 32 bytes. At most 31 characters are copied, and any character outside
    /// 32–126 becomes '?'. The remaining bytes stay zero, so the field ends with at least one zero
    /// byte. A null name writes 32 zero bytes.
    /// </summary>
    private void WriteName(string d)
    {
        byte[] x = new byte[32];
        if (d != null)
        {
            for (int i = Math.Min(d.Length, 31), j = 0; j < i; j++)
            {
                char c = d[j];
                if (c < (char) 32 || c > (char) 126)
                    c = '?';
                x[j] = (byte)c;
            }
        }
        writer.Write(x);
    }
    private void WriteTimestamp(DateTime value)
    {
        // Writes the whole seconds since 1970-01-01 as an Int32, truncating any fraction. Example:
        // 1970-01-02 gives 86400, and dates before 1970 give negative values.
        DateTime t1970 = new DateTime(1970, 1, 1);
        TimeSpan diff = value - t1970;
        Int32 dos = (Int32) diff.TotalSeconds; 
        writer.Write(dos);
    }
}
