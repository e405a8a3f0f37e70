/*
 * Maps colors to slots of a shared palette and back. Every constructor that takes color components
 * picks the nearest entry in the static Colors table by squared RGB distance. The short
 * constructor and SetIndex take a slot directly and allow 0 through 256, where 0 and 256 have
 * their own ToString text and no table color. Colors starts as a built-in table, TryLoadPalette
 * can swap in a loaded one and ResetPalette restores the defaults. Because the table is static,
 * every instance and every later lookup sees the change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

[Label]
internal sealed class PaletteIndex
{
    /// <summary>
    /// Palette slot in the range 0 to 256. Only 1 to 255 map to table colors in ToColor.
    /// </summary>
    private short index;

    /// <summary>
    /// Stores the key of the nearest table color, so the result depends on whichever table Colors
    /// holds when the constructor runs.
    /// </summary>
    public PaletteIndex(byte a, byte b, byte c)
    {
        index = FindNearestIndex(a, b, c);
    }

    /// <summary>
    /// Calls ResetPalette, which replaces the shared Colors and HighlightColor for all instances;
    /// index stays at its default 0.
    /// </summary>
    public PaletteIndex()
    {
        ResetPalette();
    }

    /// <summary>
    /// Each component is scaled by 255 and truncated before the nearest-color search, so 0.5 gives
    /// 127 and 1.0 gives 255.
    /// </summary>
    public PaletteIndex(float a, float b, float c)
    {
        index = FindNearestIndex((byte)(a * 255), (byte)(b * 255), (byte)(c * 255));
    }

    /// <summary>
    /// In an unchecked context the byte casts keep only the low 8 bits, so 300 becomes 44 and -1
    /// becomes 255.
    /// </summary>
    public PaletteIndex(int a, int b, int c)
    {
        index = FindNearestIndex((byte)a, (byte)b, (byte)c);
    }

    /// <summary>
    /// Shifting the packed int by 16 and 8 and casting to byte picks out red, green and blue; bits
    /// 24 to 31 are ignored. For 0xFF336699 this gives r 51, g 102 and b 153.
    /// </summary>
    public PaletteIndex(SelneNo.Color color)
    {
        int a = color.ToArgb();
        byte r = (byte)(a >> 16);
        byte g = (byte)(a >> 8);
        byte b = (byte)a;
        index = FindNearestIndex(r, g, b);
    }

    /// <summary>
    /// Accepts 0 through 256 and throws ArgumentException otherwise. The slot is stored as given,
    /// with no nearest-color search.
    /// </summary>
    public PaletteIndex(short a)
    {
        if (a < 0 || a > 256)
        {
            throw new ArgumentException(StringTable.GetString(1522927926));
        }
        index = a;
    }
    /// <summary>
    /// Shared table from key to a three-byte RGB array. TryLoadPalette and ResetPalette replace it
    /// as a whole rather than editing it in place.
    /// </summary>
    static internal Dictionary<byte, byte[]> Colors = CreateDefaultColors();
    /// <summary>
    /// Three-byte value that starts zeroed and is always replaced together with Colors.
    /// </summary>
    static internal byte[] HighlightColor = new byte[3];

    /// <summary>
    /// Any exception during loading, of any kind, resets both Colors and HighlightColor to the
    /// defaults, so a failed load never leaves a mix of loaded and default values.
    /// </summary>
    internal static void TryLoadPalette(string path)
    {
        try
        {
            // The created loader is not kept. The table and highlight are read from
            // PaletteLoader's static members after its constructor runs.
            new PaletteLoader(path);
            Colors = PaletteLoader.ColorTable;
            HighlightColor = PaletteLoader.GrayHighlight;
        }
        catch
        {
            ResetPalette();
        }
    }
    internal static void ResetPalette()
    {
        Colors = CreateDefaultColors();
        HighlightColor = new byte[3];
    }
    /// <summary>
    /// The named factories use fixed slots. Slots 1 to 9 match the default table's red, yellow,
    /// green, cyan, blue, magenta, white, gray 128 and silver 192, and Index255 is white
    /// (255,255,255) in the default table. Transparent and Overflow use the special slots 0 and
    /// 256.
    /// </summary>
    public static PaletteIndex Blue()
    {
        return new PaletteIndex((short)5);
    }
    public static PaletteIndex Transparent()
    {
        return new PaletteIndex((short)0);
    }
    public static PaletteIndex Overflow()
    {
        return new PaletteIndex((short)256);
    }
    public static PaletteIndex Cyan()
    {
        return new PaletteIndex((short)4);
    }

    public static PaletteIndex Gray()
    {
        return new PaletteIndex((short)8);
    }
    public static PaletteIndex White()
    {
        return new PaletteIndex((short)7);
    }
    public static PaletteIndex Green()
    {
        return new PaletteIndex((short)3);
    }
    public static PaletteIndex Silver()
    {
        return new PaletteIndex((short)9);
    }
    public static PaletteIndex Magenta()
    {
        return new PaletteIndex((short)6);
    }
    public static PaletteIndex Red()
    {
        return new PaletteIndex((short)1);
    }
    public static PaletteIndex Yellow()
    {
        return new PaletteIndex((short)2);
    }
    public static PaletteIndex Index255()
    {
        return new PaletteIndex((short)255);
    }
    public short GetIndex()
    {
        return index;
    }
    /// <summary>
    /// Uses the same 0 to 256 range as the short constructor. An out-of-range value throws and
    /// leaves index unchanged.
    /// </summary>
    public void SetIndex(short a)
    {
        if (a < 0 || a > 256)
        {
            throw new ArgumentException(StringTable.GetString(1522930929));
        }
        index = a;
    }
    /// <summary>
    /// Returns White for slots 0 and 256, which have no table entry. For 1 to 255 it reads the
    /// current Colors table, and a loaded table that lacks the key makes the dictionary lookup
    /// throw KeyNotFoundException.
    /// </summary>
    public Color ToColor()
    {
        if (index < 1 || index > 255)
        {
            return Color.White;
        }
        byte[] a = Colors[(byte)index];
        return Color.FromArgb(a[0], a[1], a[2]);
    }
    /// <summary>
    /// Slots 0 and 256 return fixed text from the string table. Every other value is formatted as a
    /// number in the current thread's culture.
    /// </summary>
    public override string ToString()
    {
        if (index == 0)
        {
            return StringTable.GetString(1522678378);
        }
        if (index == 256)
        {
            return StringTable.GetString(1522678360);
        }
        return index.ToString(Thread.CurrentThread.CurrentCulture);
    }
    /// <summary>
    /// Builds the built-in table with keys 1 to 255; key 0 has no entry.
    /// </summary>
    static private Dictionary<byte, byte[]> CreateDefaultColors()
    {
        Dictionary<byte, byte[]> a = new Dictionary<byte, byte[]>();

        // Keys 1 to 9 hold basic colors.
        a[1] = new byte[] { 255, 0, 0 };
        a[2] = new byte[] { 255, 255, 0 };
        a[3] = new byte[] { 0, 255, 0 };
        a[4] = new byte[] { 0, 255, 255 };
        a[5] = new byte[] { 0, 0, 255 };
        a[6] = new byte[] { 255, 0, 255 };
        a[7] = new byte[] { 255, 255, 255 };
        a[8] = new byte[] { 128, 128, 128 };
        a[9] = new byte[] { 192, 192, 192 };
        // From 10 to 249, each block of ten keeps one hue. Its even keys give that hue at
        // strengths 255, 204, 153, 127 and 76, and each following odd key is a paler mix at the
        // same level, as with 10 (255,0,0) and 11 (255,127,127).
        a[10] = new byte[] { 255, 0, 0 };
        a[11] = new byte[] { 255, 127, 127 };
        a[12] = new byte[] { 204, 0, 0 };
        a[13] = new byte[] { 204, 102, 102 };
        a[14] = new byte[] { 153, 0, 0 };
        a[15] = new byte[] { 153, 76, 76 };
        a[16] = new byte[] { 127, 0, 0 };
        a[17] = new byte[] { 127, 63, 63 };
        a[18] = new byte[] { 76, 0, 0 };
        a[19] = new byte[] { 76, 38, 38 };
        a[20] = new byte[] { 255, 63, 0 };
        a[21] = new byte[] { 255, 159, 127 };
        a[22] = new byte[] { 204, 51, 0 };
        a[23] = new byte[] { 204, 127, 102 };
        a[24] = new byte[] { 153, 38, 0 };
        a[25] = new byte[] { 153, 95, 76 };
        a[26] = new byte[] { 127, 31, 0 };
        a[27] = new byte[] { 127, 79, 63 };
        a[28] = new byte[] { 76, 19, 0 };
        a[29] = new byte[] { 76, 47, 38 };
        a[30] = new byte[] { 255, 127, 0 };
        a[31] = new byte[] { 255, 191, 127 };
        a[32] = new byte[] { 204, 102, 0 };
        a[33] = new byte[] { 204, 153, 102 };
        a[34] = new byte[] { 153, 76, 0 };
        a[35] = new byte[] { 153, 114, 76 };
        a[36] = new byte[] { 127, 63, 0 };
        a[37] = new byte[] { 127, 95, 63 };
        a[38] = new byte[] { 76, 38, 0 };
        a[39] = new byte[] { 76, 57, 38 };
        a[40] = new byte[] { 255, 191, 0 };
        a[41] = new byte[] { 255, 223, 127 };
        a[42] = new byte[] { 204, 153, 0 };
        a[43] = new byte[] { 204, 178, 102 };
        a[44] = new byte[] { 153, 114, 0 };
        a[45] = new byte[] { 153, 133, 76 };
        a[46] = new byte[] { 127, 95, 0 };
        a[47] = new byte[] { 127, 111, 63 };
        a[48] = new byte[] { 76, 57, 0 };
        a[49] = new byte[] { 76, 66, 38 };
        a[50] = new byte[] { 255, 255, 0 };
        a[51] = new byte[] { 255, 255, 127 };
        a[52] = new byte[] { 204, 204, 0 };
        a[53] = new byte[] { 204, 204, 102 };
        a[54] = new byte[] { 153, 153, 0 };
        a[55] = new byte[] { 153, 153, 76 };
        a[56] = new byte[] { 127, 127, 0 };
        a[57] = new byte[] { 127, 127, 63 };
        a[58] = new byte[] { 76, 76, 0 };
        a[59] = new byte[] { 76, 76, 38 };
        a[60] = new byte[] { 191, 255, 0 };
        a[61] = new byte[] { 223, 255, 127 };
        a[62] = new byte[] { 153, 204, 0 };
        a[63] = new byte[] { 178, 204, 102 };
        a[64] = new byte[] { 114, 153, 0 };
        a[65] = new byte[] { 133, 153, 76 };
        a[66] = new byte[] { 95, 127, 0 };
        a[67] = new byte[] { 111, 127, 63 };
        a[68] = new byte[] { 57, 76, 0 };
        a[69] = new byte[] { 66, 76, 38 };
        a[70] = new byte[] { 127, 255, 0 };
        a[71] = new byte[] { 191, 255, 127 };
        a[72] = new byte[] { 102, 204, 0 };
        a[73] = new byte[] { 153, 204, 102 };
        a[74] = new byte[] { 76, 153, 0 };
        a[75] = new byte[] { 114, 153, 76 };
        a[76] = new byte[] { 63, 127, 0 };
        a[77] = new byte[] { 95, 127, 63 };
        a[78] = new byte[] { 38, 76, 0 };
        a[79] = new byte[] { 57, 76, 38 };
        a[80] = new byte[] { 63, 255, 0 };
        a[81] = new byte[] { 159, 255, 127 };
        a[82] = new byte[] { 51, 204, 0 };
        a[83] = new byte[] { 127, 204, 102 };
        a[84] = new byte[] { 38, 153, 0 };
        a[85] = new byte[] { 95, 153, 76 };
        a[86] = new byte[] { 31, 127, 0 };
        a[87] = new byte[] { 79, 127, 63 };
        a[88] = new byte[] { 19, 76, 0 };
        a[89] = new byte[] { 47, 76, 38 };
        a[90] = new byte[] { 0, 255, 0 };
        a[91] = new byte[] { 127, 255, 127 };
        a[92] = new byte[] { 0, 204, 0 };
        a[93] = new byte[] { 102, 204, 102 };
        a[94] = new byte[] { 0, 153, 0 };
        a[95] = new byte[] { 76, 153, 76 };
        a[96] = new byte[] { 0, 127, 0 };
        a[97] = new byte[] { 63, 127, 63 };
        a[98] = new byte[] { 0, 76, 0 };
        a[99] = new byte[] { 38, 76, 38 };
        a[100] = new byte[] { 0, 255, 63 };
        a[101] = new byte[] { 127, 255, 159 };
        a[102] = new byte[] { 0, 204, 51 };
        a[103] = new byte[] { 102, 204, 127 };
        a[104] = new byte[] { 0, 153, 38 };
        a[105] = new byte[] { 76, 153, 95 };
        a[106] = new byte[] { 0, 127, 31 };
        a[107] = new byte[] { 63, 127, 79 };
        a[108] = new byte[] { 0, 76, 19 };
        a[109] = new byte[] { 38, 76, 47 };
        a[110] = new byte[] { 0, 255, 127 };
        a[111] = new byte[] { 127, 255, 191 };
        a[112] = new byte[] { 0, 204, 102 };
        a[113] = new byte[] { 102, 204, 153 };
        a[114] = new byte[] { 0, 153, 76 };
        a[115] = new byte[] { 76, 153, 114 };
        a[116] = new byte[] { 0, 127, 63 };
        a[117] = new byte[] { 63, 127, 95 };
        a[118] = new byte[] { 0, 76, 38 };
        a[119] = new byte[] { 38, 76, 57 };
        a[120] = new byte[] { 0, 255, 191 };
        a[121] = new byte[] { 127, 255, 223 };
        a[122] = new byte[] { 0, 204, 153 };
        a[123] = new byte[] { 102, 204, 178 };
        a[124] = new byte[] { 0, 153, 114 };
        a[125] = new byte[] { 76, 153, 133 };
        a[126] = new byte[] { 0, 127, 95 };
        a[127] = new byte[] { 63, 127, 111 };
        a[128] = new byte[] { 0, 76, 57 };
        a[129] = new byte[] { 38, 76, 66 };
        a[130] = new byte[] { 0, 255, 255 };
        a[131] = new byte[] { 127, 255, 255 };
        a[132] = new byte[] { 0, 204, 204 };
        a[133] = new byte[] { 102, 204, 204 };
        a[134] = new byte[] { 0, 153, 153 };
        a[135] = new byte[] { 76, 153, 153 };
        a[136] = new byte[] { 0, 127, 127 };
        a[137] = new byte[] { 63, 127, 127 };
        a[138] = new byte[] { 0, 76, 76 };
        a[139] = new byte[] { 38, 76, 76 };
        a[140] = new byte[] { 0, 191, 255 };
        a[141] = new byte[] { 127, 223, 255 };
        a[142] = new byte[] { 0, 153, 204 };
        a[143] = new byte[] { 102, 178, 204 };
        a[144] = new byte[] { 0, 114, 153 };
        a[145] = new byte[] { 76, 133, 153 };
        a[146] = new byte[] { 0, 95, 127 };
        a[147] = new byte[] { 63, 111, 127 };
        a[148] = new byte[] { 0, 57, 76 };
        a[149] = new byte[] { 38, 66, 76 };
        a[150] = new byte[] { 0, 127, 255 };
        a[151] = new byte[] { 127, 191, 255 };
        a[152] = new byte[] { 0, 102, 204 };
        a[153] = new byte[] { 102, 153, 204 };
        a[154] = new byte[] { 0, 76, 153 };
        a[155] = new byte[] { 76, 114, 153 };
        a[156] = new byte[] { 0, 63, 127 };
        a[157] = new byte[] { 63, 95, 127 };
        a[158] = new byte[] { 0, 38, 76 };
        a[159] = new byte[] { 38, 57, 76 };
        a[160] = new byte[] { 0, 63, 255 };
        a[161] = new byte[] { 127, 159, 255 };
        a[162] = new byte[] { 0, 51, 204 };
        a[163] = new byte[] { 102, 127, 204 };
        a[164] = new byte[] { 0, 38, 153 };
        a[165] = new byte[] { 76, 95, 153 };
        a[166] = new byte[] { 0, 31, 127 };
        a[167] = new byte[] { 63, 79, 127 };
        a[168] = new byte[] { 0, 19, 76 };
        a[169] = new byte[] { 38, 47, 76 };
        a[170] = new byte[] { 0, 0, 255 };
        a[171] = new byte[] { 127, 127, 255 };
        a[172] = new byte[] { 0, 0, 204 };
        a[173] = new byte[] { 102, 102, 204 };
        a[174] = new byte[] { 0, 0, 153 };
        a[175] = new byte[] { 76, 76, 153 };
        a[176] = new byte[] { 0, 0, 127 };
        a[177] = new byte[] { 63, 63, 127 };
        a[178] = new byte[] { 0, 0, 76 };
        a[179] = new byte[] { 38, 38, 76 };
        a[180] = new byte[] { 63, 0, 255 };
        a[181] = new byte[] { 159, 127, 255 };
        a[182] = new byte[] { 51, 0, 204 };
        a[183] = new byte[] { 127, 102, 204 };
        a[184] = new byte[] { 38, 0, 153 };
        a[185] = new byte[] { 95, 76, 153 };
        a[186] = new byte[] { 31, 0, 127 };
        a[187] = new byte[] { 79, 63, 127 };
        a[188] = new byte[] { 19, 0, 76 };
        a[189] = new byte[] { 47, 38, 76 };
        a[190] = new byte[] { 127, 0, 255 };
        a[191] = new byte[] { 191, 127, 255 };
        a[192] = new byte[] { 102, 0, 204 };
        a[193] = new byte[] { 153, 102, 204 };
        a[194] = new byte[] { 76, 0, 153 };
        a[195] = new byte[] { 114, 76, 153 };
        a[196] = new byte[] { 63, 0, 127 };
        a[197] = new byte[] { 95, 63, 127 };
        a[198] = new byte[] { 38, 0, 76 };
        a[199] = new byte[] { 57, 38, 76 };
        a[200] = new byte[] { 191, 0, 255 };
        a[201] = new byte[] { 223, 127, 255 };
        a[202] = new byte[] { 153, 0, 204 };
        a[203] = new byte[] { 178, 102, 204 };
        a[204] = new byte[] { 114, 0, 153 };
        a[205] = new byte[] { 133, 76, 153 };
        a[206] = new byte[] { 95, 0, 127 };
        a[207] = new byte[] { 111, 63, 127 };
        a[208] = new byte[] { 57, 0, 76 };
        a[209] = new byte[] { 66, 38, 76 };
        a[210] = new byte[] { 255, 0, 255 };
        a[211] = new byte[] { 255, 127, 255 };
        a[212] = new byte[] { 204, 0, 204 };
        a[213] = new byte[] { 204, 102, 204 };
        a[214] = new byte[] { 153, 0, 153 };
        a[215] = new byte[] { 153, 76, 153 };
        a[216] = new byte[] { 127, 0, 127 };
        a[217] = new byte[] { 127, 63, 127 };
        a[218] = new byte[] { 76, 0, 76 };
        a[219] = new byte[] { 76, 38, 76 };
        a[220] = new byte[] { 255, 0, 191 };
        a[221] = new byte[] { 255, 127, 223 };
        a[222] = new byte[] { 204, 0, 153 };
        a[223] = new byte[] { 204, 102, 178 };
        a[224] = new byte[] { 153, 0, 114 };
        a[225] = new byte[] { 153, 76, 133 };
        a[226] = new byte[] { 127, 0, 95 };
        a[227] = new byte[] { 127, 63, 111 };
        a[228] = new byte[] { 76, 0, 57 };
        a[229] = new byte[] { 76, 38, 66 };
        a[230] = new byte[] { 255, 0, 127 };
        a[231] = new byte[] { 255, 127, 191 };
        a[232] = new byte[] { 204, 0, 102 };
        a[233] = new byte[] { 204, 102, 153 };
        a[234] = new byte[] { 153, 0, 76 };
        a[235] = new byte[] { 153, 76, 114 };
        a[236] = new byte[] { 127, 0, 63 };
        a[237] = new byte[] { 127, 63, 95 };
        a[238] = new byte[] { 76, 0, 38 };
        a[239] = new byte[] { 76, 38, 57 };
        a[240] = new byte[] { 255, 0, 63 };
        a[241] = new byte[] { 255, 127, 159 };
        a[242] = new byte[] { 204, 0, 51 };
        a[243] = new byte[] { 204, 102, 127 };
        a[244] = new byte[] { 153, 0, 38 };
        a[245] = new byte[] { 153, 76, 95 };
        a[246] = new byte[] { 127, 0, 31 };
        a[247] = new byte[] { 127, 63, 79 };
        a[248] = new byte[] { 76, 0, 19 };
        a[249] = new byte[] { 76, 38, 47 };
        // Keys 250 to 255 form a gray ramp from 51 up to 255.
        a[250] = new byte[] { 51, 51, 51 };
        a[251] = new byte[] { 91, 91, 91 };
        a[252] = new byte[] { 132, 132, 132 };
        a[253] = new byte[] { 173, 173, 173 };
        a[254] = new byte[] { 214, 214, 214 };
        a[255] = new byte[] { 255, 255, 255 };

        return a;
    }
    /// <summary>
    /// Searches every key by squared Euclidean RGB distance. The strict less-than keeps the first
    /// key enumerated among equal distances, so (255,0,0) matches both 1 and 10 at distance 0 but
    /// only one key is returned. Returns 0 if the table is empty.
    /// </summary>
    static private byte FindNearestIndex(byte r, byte g, byte b)
    {

        int mindist = int.MaxValue;
        byte index = 0;
        // Reading the reference once means a single call works on one table, even if Colors is
        // replaced during the loop.
        Dictionary<byte, byte[]> colors = Colors;
        foreach (byte key in colors.Keys)
        {
            byte[] color = colors[key];
            // The largest possible sum is 3 * 255 * 255 = 195075, well inside int. For example,
            // (250,10,0) against key 1 (255,0,0) gives 25 + 100 + 0 = 125.
            int dist = Math.Abs((r - color[0]) * (r - color[0]) + (g - color[1]) * (g - color[1]) + (b - color[2]) * (b - color[2]));
            if (dist < mindist)
            {
                mindist = dist;
                index = key;
            }
        }
        return index;
    }
    /// <summary>
    /// Allows only 0 to 255, so slot 256 is rejected here although the constructors accept it.
    /// </summary>
    public static byte[] GetPaletteRgb(int index)
    {
        if (index > 255 || index < 0)
        {
            throw new Exception(StringTable.GetString(1522678350));
        }
        // Slot 0 has no table entry, so a new zeroed array is returned.
        if (index == 0)
        {
            return new byte[3];
        }
        // Returns the array held in the table, not a copy, so writing into it changes that color
        // for every user of Colors.
        return Colors[(byte)index];
    }
}
