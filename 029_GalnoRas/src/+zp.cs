/// <summary>
/// Holds a three-byte red/green/blue color with derived HSL values and text forms, and separately
/// writes spreadsheet sheets to JPEG streams. The color struct keeps its channels in readonly bytes
/// at fixed consecutive offsets and exposes them through accessor methods. Lightness, Hue and
/// Saturation each scale the channels to 0..1 and find their own maximum and minimum, while ToArgb,
/// FormatRgb and ToHexString turn the same bytes into an integer or text. Every equality operator
/// and Equals overload routes through ComponentEquality.AreEqual, and in the mixed cases the
/// PackedColor is always passed first. A nested static class fills a name-to-color dictionary from
/// constant tables the first time it is used. The page writer either renders a sheet with direct
/// quality and resolution arguments, or builds an Aspose.Cells ImageOrPrintOptions once and reuses
/// it for every later page.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Pack = 1, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal struct RgbColor : System.IEquatable<RgbColor>, System.IEquatable<PackedColor> {
    /// <summary>
    /// Explicit offsets 0, 1 and 2 with Pack = 1 place the bytes in memory as red, green, blue with
    /// nothing between them, so any raw copy or interop view of this struct sees that order;
    /// changing an offset changes the layout, not just the field.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    private readonly byte red;
    [System.Runtime.InteropServices.FieldOffset(1)]
    private readonly byte green;
    [System.Runtime.InteropServices.FieldOffset(2)]
    private readonly byte blue;
    /// <summary>
    /// Private, so code outside the struct builds colors only through FromRgb; the nested color
    /// tables can still call it directly because nested types see private members. The order of the
    /// three assignments has no effect, since each parameter goes to its own field.
    /// </summary>
    private RgbColor(byte red, byte green, byte blue) {
        this.red = red;
        this.blue = blue;
        this.green = green;
    }
    /// <summary>
    /// The construction path open to outside code; arguments are taken in red, green, blue order,
    /// the same order as the field offsets.
    /// </summary>
    public static RgbColor FromRgb(byte red, byte green, byte blue) {
        return new RgbColor(red, green, blue);
    }
    public byte Red() {
        return red;
    }
    public byte Green() {
        return green;
    }
    public byte Blue() {
        return blue;
    }
    /// <summary>
    /// True only for exactly 0,0,0; a near-black such as 1,0,0 returns false.
    /// </summary>
    public bool IsBlack() {
        return red == 0 && green == 0 && blue == 0;
    }
    /// <summary>
    /// HSL lightness: each channel is scaled to 0..1 and the result is the midpoint of the largest
    /// and smallest. Example: 255,128,0 gives max 1 and min 0, so 0.5; any gray n,n,n gives n/255.
    /// </summary>
    public float Lightness() {
        float r = this.Red() / 255f;
        float g = Green() / 255f;
        float b = Blue() / 255f;
        // Max and min start from red and are widened by comparing green and blue; Hue and
        // Saturation run the same scan separately, so each method keeps its own copy of this
        // logic.
        float max = r;
        float min = r;
        if (g > max) {
            max = g;
        }
        if (b > max) {
            max = b;
        }
        if (g < min) {
            min = g;
        }
        if (b < min) {
            min = b;
        }
        return (max + min) / 2f;
    }
    /// <summary>
    /// HSL hue in degrees, computed from which channel is largest and how the other two differ,
    /// relative to the spread between max and min.
    /// </summary>
    public float Hue() {
        // Grays return 0 here, before any division: with all channels equal, delta below would be
        // zero and each sector formula would divide by it.
        if (this.Red() == Green() && Green() == Blue()) {
            return 0f;
        }
        float hue, max, g, b;
        float r = this.Red() / 255f;
        g = Green() / 255f;
        b = Blue() / 255f;
        hue = 0f;
        max = r;
        float min = r;
        if (g > max) {
            max = g;
        }
        if (b > max) {
            max = b;
        }
        if (g < min) {
            min = g;
        }
        if (b < min) {
            min = b;
        }
        // Delta is never zero past the gray check, because at least two channels differ, so max is
        // strictly above min.
        float delta = max - min;
        // The branch is picked by the first channel equal to max, so ties favor red, then green.
        // Example: 255,0,128 gives r = 1, g = 0, b ≈ 0.502 and delta 1, so hue ≈ -0.502 before
        // scaling.
        if (r == max) {
            hue = (g - b) / delta;
        } else if (g == max) {
            hue = 2f + (b - r) / delta;
        } else if (b == max) {
            hue = 4f + (r - g) / delta;
        }
        // Converts sector units to degrees: the example above becomes ≈ -30.1.
        hue *= 60f;
        // Only the red branch can go negative, when blue exceeds green; the green branch starts at
        // 2 and the blue at 4, and their added term is at least -1. Adding 360 wraps the example
        // to ≈ 329.9.
        if (hue < 0f) {
            hue += 360f;
        }
        return hue;
    }
    /// <summary>
    /// HSL saturation in 0..1: zero for grays, otherwise the spread between max and min divided by
    /// a denominator chosen by whether lightness is at most one half.
    /// </summary>
    public float Saturation() {
        float r = this.Red() / 255f;
        float max, min;
        float g = Green() / 255f;
        float b = Blue() / 255f;
        float saturation = 0f;
        max = r;
        min = r;
        if (g > max) {
            max = g;
        }
        if (b > max) {
            max = b;
        }
        if (g < min) {
            min = g;
        }
        if (b < min) {
            min = b;
        }
        // The guard keeps black (0/0 in the first formula) and white (0/0 in the second) from
        // producing NaN; any other gray would give 0 either way.
        if (max != min) {
            // Example: 192,64,64 has max ≈ 0.753, min ≈ 0.251 and lightness ≈ 0.502, so the second
            // formula applies: 0.502 / 0.996 ≈ 0.504. Pure red 255,0,0 has lightness exactly 0.5,
            // takes the first formula and gives 1 / 1 = 1.
            if ((max + min) / 2f <= 0.5) {
                saturation = (max - min) / (max + min);
            } else {
                saturation = (max - min) / (2f - max - min);
            }
        }
        return saturation;
    }
    /// <summary>
    /// Packs the channels as 0xAARRGGBB with alpha forced to 255 by OR-ing in -16777216
    /// (0xFF000000); the uint cast and the 32-bit mask keep the bit pattern, and the final int cast
    /// makes the result negative. Example: 255,128,0 gives 0xFFFF8000, returned as -32768.
    /// </summary>
    public int ToArgb() {
        return (int)((uint)(this.Red() << 16 | Green() << 8 | Blue() | -16777216) & 4294967295ul);
    }
    /// <summary>
    /// Each channel is multiplied by a different factor before the XOR, so swapped channels usually
    /// hash differently: 1,0,0 gives 13 while 0,1,0 gives 31. Multiplication binds tighter than ^,
    /// so no parentheses are needed.
    /// </summary>
    public override int GetHashCode() {
        return red * 13 ^ green * 31 ^ blue * 47;
    }
    /// <summary>
    /// The format string comes from the string table and receives red, green and blue as arguments
    /// 0, 1 and 2, each boxed to object.
    /// </summary>
    public string FormatRgb() {
        return string.Format(StringTable.Lookup(678603268), (object)red, (object)green, (object)blue);
    }
    /// <summary>
    /// Built from a table prefix followed by the three channels in red, green, blue order, each
    /// formatted with the same table format string.
    /// </summary>
    public string ToHexString() {
        return StringTable.Lookup(678437037) + this.Red().ToString(StringTable.Lookup(678607686)) + Green().ToString(StringTable.Lookup(678607686)) + Blue().ToString(StringTable.Lookup(678607686));
    }
    /// <summary>
    /// Gives the same text as FormatRgb.
    /// </summary>
    public override string ToString() {
        return FormatRgb();
    }
    /// <summary>
    /// Both operators and all Equals overloads delegate to ComponentEquality instead of comparing
    /// fields here, so they all agree with whatever that helper decides.
    /// </summary>
    public static bool operator ==(RgbColor left, RgbColor right) {
        return ComponentEquality.AreEqual(left, right);
    }
    public static bool operator !=(RgbColor left, RgbColor right) {
        return !ComponentEquality.AreEqual(left, right);
    }
    /// <summary>
    /// The operands are swapped so the PackedColor goes first, as in Equals(PackedColor); this
    /// struct declares no operator with PackedColor on the left.
    /// </summary>
    public static bool operator ==(RgbColor left, PackedColor right) {
        return ComponentEquality.AreEqual(right, left);
    }
    public static bool operator !=(RgbColor left, PackedColor right) {
        return !ComponentEquality.AreEqual(right, left);
    }
    public bool Equals(PackedColor other) {
        return ComponentEquality.AreEqual(other, this);
    }
    public bool Equals(RgbColor other) {
        return ComponentEquality.AreEqual(this, other);
    }
    /// <summary>
    /// obj is passed on as given, so null and objects of other types are left to ComponentEquality.
    /// </summary>
    public override bool Equals(object obj) {
        return ComponentEquality.AreEqual(this, obj);
    }
    /// <summary>
    /// Name lookup for colors, together with the constant tables it draws from; the dictionary is
    /// filled by the static constructor the first time the type is used.
    /// </summary>
    internal static class NamedColors {
        /// <summary>
        /// Keys are names read from the string table; the values are copies of the table colors,
        /// because RgbColor is a struct.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, RgbColor> byName;
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so a duplicate name here
        /// would make the type initializer fail, and every later use of NamedColors would throw
        /// TypeInitializationException. Values may repeat freely, and several entries here do.
        /// </summary>
        static NamedColors() {
            byName = new System.Collections.Generic.Dictionary<string, RgbColor>();
            byName.Add(StringTable.Lookup(678603804), BasicColors.Black);
            byName.Add(StringTable.Lookup(678603880), BasicColors.Silver);
            byName.Add(StringTable.Lookup(678603899), BasicColors.Gray);
            byName.Add(StringTable.Lookup(678603888), BasicColors.White);
            byName.Add(StringTable.Lookup(678603852), BasicColors.Maroon);
            byName.Add(StringTable.Lookup(678603871), BasicColors.Red);
            byName.Add(StringTable.Lookup(678603861), BasicColors.Purple);
            byName.Add(StringTable.Lookup(678601632), BasicColors.Fuchsia);
            byName.Add(StringTable.Lookup(678601650), BasicColors.Green);
            byName.Add(StringTable.Lookup(678601614), BasicColors.Lime);
            byName.Add(StringTable.Lookup(678601627), BasicColors.Olive);
            byName.Add(StringTable.Lookup(678601623), BasicColors.Yellow);
            byName.Add(StringTable.Lookup(678601698), BasicColors.Navy);
            byName.Add(StringTable.Lookup(678601727), BasicColors.Blue);
            byName.Add(StringTable.Lookup(678601716), BasicColors.Teal);
            byName.Add(StringTable.Lookup(678601665), BasicColors.Aqua);
            // Orange lives in its own nested class, so reading it here also runs OrangeColors'
            // initializer.
            byName.Add(StringTable.Lookup(678601694), OrangeColors.Orange);
            byName.Add(StringTable.Lookup(678601513), ExtendedColors.AliceBlue);
            byName.Add(StringTable.Lookup(678601529), ExtendedColors.AntiqueWhite);
            byName.Add(StringTable.Lookup(678601486), ExtendedColors.Aquamarine);
            byName.Add(StringTable.Lookup(678601501), ExtendedColors.Azure);
            byName.Add(StringTable.Lookup(678601577), ExtendedColors.Beige);
            byName.Add(StringTable.Lookup(678601573), ExtendedColors.Bisque);
            byName.Add(StringTable.Lookup(678601584), ExtendedColors.BlanchedAlmond);
            byName.Add(StringTable.Lookup(678601563), ExtendedColors.BlueViolet);
            byName.Add(StringTable.Lookup(678601386), ExtendedColors.Brown);
            byName.Add(StringTable.Lookup(678601382), ExtendedColors.BurlyWood);
            byName.Add(StringTable.Lookup(678601398), ExtendedColors.CadetBlue);
            // CadetBlueAlt holds the same 95,158,160 as CadetBlue, so two names map to equal
            // colors.
            byName.Add(StringTable.Lookup(678601350), ExtendedColors.CadetBlueAlt);
            byName.Add(StringTable.Lookup(678601365), ExtendedColors.Chocolate);
            byName.Add(StringTable.Lookup(678601445), ExtendedColors.Coral);
            byName.Add(StringTable.Lookup(678601457), ExtendedColors.CornflowerBlue);
            byName.Add(StringTable.Lookup(678601412), ExtendedColors.Cornsilk);
            byName.Add(StringTable.Lookup(678601429), ExtendedColors.Crimson);
            byName.Add(StringTable.Lookup(678601255), ExtendedColors.Cyan);
            byName.Add(StringTable.Lookup(678601276), ExtendedColors.DarkBlue);
            byName.Add(StringTable.Lookup(678601229), ExtendedColors.DarkCyan);
            byName.Add(StringTable.Lookup(678601246), ExtendedColors.DarkGoldenrod);
            byName.Add(StringTable.Lookup(678601314), ExtendedColors.DarkGray);
            byName.Add(StringTable.Lookup(678601331), ExtendedColors.DarkGreen);
            byName.Add(StringTable.Lookup(678601283), ExtendedColors.DarkGrayAlt);
            byName.Add(StringTable.Lookup(678601308), ExtendedColors.DarkKhaki);
            byName.Add(StringTable.Lookup(678601132), ExtendedColors.DarkMagenta);
            byName.Add(StringTable.Lookup(678601138), ExtendedColors.DarkOliveGreen);
            byName.Add(StringTable.Lookup(678601093), ExtendedColors.DarkOrange);
            byName.Add(StringTable.Lookup(678601108), ExtendedColors.DarkOrchid);
            byName.Add(StringTable.Lookup(678601211), ExtendedColors.DarkRed);
            byName.Add(StringTable.Lookup(678601205), ExtendedColors.DarkSalmon);
            byName.Add(StringTable.Lookup(678601156), ExtendedColors.DarkSeaGreen);
            byName.Add(StringTable.Lookup(678601001), ExtendedColors.DarkSlateBlue);
            byName.Add(StringTable.Lookup(678601021), ExtendedColors.DarkSlateGray);
            byName.Add(StringTable.Lookup(678600961), ExtendedColors.DarkSlateGrayAlt);
            byName.Add(StringTable.Lookup(678600981), ExtendedColors.DarkTurquoise);
            byName.Add(StringTable.Lookup(678601081), ExtendedColors.DarkViolet);
            byName.Add(StringTable.Lookup(678601032), ExtendedColors.DeepPink);
            byName.Add(StringTable.Lookup(678601049), ExtendedColors.DeepSkyBlue);
            // DeepSkyBlue, DeepSkyBlueCopy and DeepSkyBlueAlt are three keys that all map to
            // 0,191,255.
            byName.Add(StringTable.Lookup(678600879), ExtendedColors.DeepSkyBlueCopy);
            byName.Add(StringTable.Lookup(678600889), ExtendedColors.DeepSkyBlueAlt);
            byName.Add(StringTable.Lookup(678600843), ExtendedColors.DodgerBlue);
            byName.Add(StringTable.Lookup(678600858), ExtendedColors.Firebrick);
            byName.Add(StringTable.Lookup(678600938), ExtendedColors.FloralWhite);
            byName.Add(StringTable.Lookup(678600952), ExtendedColors.ForestGreen);
            byName.Add(StringTable.Lookup(678600910), ExtendedColors.Gainsboro);
            byName.Add(StringTable.Lookup(678600926), ExtendedColors.GhostWhite);
            byName.Add(StringTable.Lookup(678600749), ExtendedColors.Gold);
            byName.Add(StringTable.Lookup(678600762), ExtendedColors.Goldenrod);
            byName.Add(StringTable.Lookup(678600714), ExtendedColors.GreenYellow);
            byName.Add(StringTable.Lookup(678600728), ExtendedColors.Gray);
            byName.Add(StringTable.Lookup(678600725), ExtendedColors.Honeydew);
            byName.Add(StringTable.Lookup(678600806), ExtendedColors.HotPink);
            byName.Add(StringTable.Lookup(678600816), ExtendedColors.IndianRed);
            byName.Add(StringTable.Lookup(678600768), ExtendedColors.Indigo);
            byName.Add(StringTable.Lookup(678600787), ExtendedColors.Ivory);
            byName.Add(StringTable.Lookup(678602671), ExtendedColors.Khaki);
            byName.Add(StringTable.Lookup(678602683), ExtendedColors.Lavender);
            byName.Add(StringTable.Lookup(678602676), ExtendedColors.LavenderBlush);
            byName.Add(StringTable.Lookup(678602648), ExtendedColors.LawnGreen);
            byName.Add(StringTable.Lookup(678602728), ExtendedColors.LemonChiffon);
            byName.Add(StringTable.Lookup(678602749), ExtendedColors.LightBlue);
            byName.Add(StringTable.Lookup(678602701), ExtendedColors.LightCoral);
            byName.Add(StringTable.Lookup(678602716), ExtendedColors.LightCyan);
            byName.Add(StringTable.Lookup(678602540), ExtendedColors.LightGoldenrodYellow);
            byName.Add(StringTable.Lookup(678602505), ExtendedColors.LightGray);
            byName.Add(StringTable.Lookup(678602521), ExtendedColors.LightGreen);
            byName.Add(StringTable.Lookup(678602600), ExtendedColors.LightGrayAlt);
            byName.Add(StringTable.Lookup(678602616), ExtendedColors.LightPink);
            byName.Add(StringTable.Lookup(678602568), ExtendedColors.LightSalmon);
            byName.Add(StringTable.Lookup(678602590), ExtendedColors.LightSeaGreen);
            byName.Add(StringTable.Lookup(678602402), ExtendedColors.LightSkyBlue);
            byName.Add(StringTable.Lookup(678602423), ExtendedColors.LightSlateGray);
            byName.Add(StringTable.Lookup(678602394), ExtendedColors.LightSlateGrayAlt);
            byName.Add(StringTable.Lookup(678602477), ExtendedColors.LightSteelBlue);
            byName.Add(StringTable.Lookup(678602480), ExtendedColors.LightYellow);
            byName.Add(StringTable.Lookup(678602438), ExtendedColors.LimeGreen);
            byName.Add(StringTable.Lookup(678602454), ExtendedColors.Linen);
            byName.Add(StringTable.Lookup(678602274), ExtendedColors.Magenta);
            byName.Add(StringTable.Lookup(678602300), ExtendedColors.MediumAquamarine);
            byName.Add(StringTable.Lookup(678602245), ExtendedColors.MediumBlue);
            byName.Add(StringTable.Lookup(678602260), ExtendedColors.MediumOrchid);
            byName.Add(StringTable.Lookup(678602361), ExtendedColors.MediumPurple);
            byName.Add(StringTable.Lookup(678602318), ExtendedColors.MediumSeaGreen);
            byName.Add(StringTable.Lookup(678602321), ExtendedColors.MediumSlateBlue);
            byName.Add(StringTable.Lookup(678602171), ExtendedColors.MediumSpringGreen);
            byName.Add(StringTable.Lookup(678602115), ExtendedColors.MediumTurquoise);
            byName.Add(StringTable.Lookup(678602133), ExtendedColors.MediumVioletRed);
            byName.Add(StringTable.Lookup(678602239), ExtendedColors.MidnightBlue);
            byName.Add(StringTable.Lookup(678602188), ExtendedColors.MintCream);
            byName.Add(StringTable.Lookup(678602204), ExtendedColors.MistyRose);
            byName.Add(StringTable.Lookup(678602028), ExtendedColors.Moccasin);
            byName.Add(StringTable.Lookup(678602045), ExtendedColors.NavajoWhite);
            byName.Add(StringTable.Lookup(678601987), ExtendedColors.OldLace);
            byName.Add(StringTable.Lookup(678602013), ExtendedColors.OliveDrab);
            byName.Add(StringTable.Lookup(678602093), ExtendedColors.OrangeRed);
            byName.Add(StringTable.Lookup(678602109), ExtendedColors.Orchid);
            byName.Add(StringTable.Lookup(678602056), ExtendedColors.PaleGoldenrod);
            byName.Add(StringTable.Lookup(678602076), ExtendedColors.PaleGreen);
            byName.Add(StringTable.Lookup(678601900), ExtendedColors.PaleTurquoise);
            byName.Add(StringTable.Lookup(678601904), ExtendedColors.PaleVioletRed);
            byName.Add(StringTable.Lookup(678601860), ExtendedColors.PapayaWhip);
            byName.Add(StringTable.Lookup(678601963), ExtendedColors.PeachPuff);
            byName.Add(StringTable.Lookup(678601979), ExtendedColors.Peru);
            byName.Add(StringTable.Lookup(678601968), ExtendedColors.Pink);
            byName.Add(StringTable.Lookup(678601933), ExtendedColors.Plum);
            byName.Add(StringTable.Lookup(678601946), ExtendedColors.PowderBlue);
            byName.Add(StringTable.Lookup(678601769), ExtendedColors.RosyBrown);
            byName.Add(StringTable.Lookup(678601785), ExtendedColors.RoyalBlue);
            byName.Add(StringTable.Lookup(678601737), ExtendedColors.SaddleBrown);
            byName.Add(StringTable.Lookup(678601759), ExtendedColors.Salmon);
            byName.Add(StringTable.Lookup(678601834), ExtendedColors.SandyBrown);
            byName.Add(StringTable.Lookup(678601849), ExtendedColors.SeaGreen);
            byName.Add(StringTable.Lookup(678601802), ExtendedColors.SeaShell);
            byName.Add(StringTable.Lookup(678601819), ExtendedColors.Sienna);
            byName.Add(StringTable.Lookup(678601814), ExtendedColors.SkyBlue);
            byName.Add(StringTable.Lookup(678607776), ExtendedColors.SlateBlue);
            byName.Add(StringTable.Lookup(678607792), ExtendedColors.SlateGray);
            byName.Add(StringTable.Lookup(678607744), ExtendedColors.SlateGrayAlt);
            byName.Add(StringTable.Lookup(678607760), ExtendedColors.Snow);
            byName.Add(StringTable.Lookup(678607853), ExtendedColors.SpringGreen);
            byName.Add(StringTable.Lookup(678607859), ExtendedColors.SteelBlue);
            byName.Add(StringTable.Lookup(678607811), ExtendedColors.Tan);
            byName.Add(StringTable.Lookup(678607833), ExtendedColors.Thistle);
            byName.Add(StringTable.Lookup(678607659), ExtendedColors.Tomato);
            byName.Add(StringTable.Lookup(678607654), ExtendedColors.Turquoise);
            byName.Add(StringTable.Lookup(678607670), ExtendedColors.Violet);
            byName.Add(StringTable.Lookup(678607617), ExtendedColors.Wheat);
            byName.Add(StringTable.Lookup(678607645), ExtendedColors.WhiteSmoke);
            byName.Add(StringTable.Lookup(678607724), ExtendedColors.YellowGreen);
            // RebeccaPurple is read from PurpleColors, which has no other member.
            byName.Add(StringTable.Lookup(678607730), PurpleColors.RebeccaPurple);
        }
        /// <summary>
        /// Built directly with the private constructor; ExtendedColors reads several of these
        /// fields instead of repeating their values.
        /// </summary>
        public static class BasicColors {
            public static readonly RgbColor Black = new RgbColor(0, 0, 0);
            public static readonly RgbColor Silver = new RgbColor(192, 192, 192);
            public static readonly RgbColor Gray = new RgbColor(128, 128, 128);
            public static readonly RgbColor White = new RgbColor(255, 255, 255);
            public static readonly RgbColor Maroon = new RgbColor(128, 0, 0);
            public static readonly RgbColor Red = new RgbColor(255, 0, 0);
            public static readonly RgbColor Purple = new RgbColor(128, 0, 128);
            public static readonly RgbColor Fuchsia = new RgbColor(255, 0, 255);
            public static readonly RgbColor Green = new RgbColor(0, 128, 0);
            public static readonly RgbColor Lime = new RgbColor(0, 255, 0);
            public static readonly RgbColor Olive = new RgbColor(128, 128, 0);
            public static readonly RgbColor Yellow = new RgbColor(255, 255, 0);
            public static readonly RgbColor Navy = new RgbColor(0, 0, 128);
            public static readonly RgbColor Blue = new RgbColor(0, 0, 255);
            public static readonly RgbColor Teal = new RgbColor(0, 128, 128);
            public static readonly RgbColor Aqua = new RgbColor(0, 255, 255);
        }
        /// <summary>
        /// Static readonly initializers run in declaration order, so each alias below must come
        /// after the field it copies. Moving DarkGrayAlt above DarkGray, for example, would copy
        /// the not-yet-set default and give black 0,0,0 instead of 169,169,169.
        /// </summary>
        public static class ExtendedColors {
            public static readonly RgbColor AliceBlue = new RgbColor(240, 248, 255);
            public static readonly RgbColor AntiqueWhite = new RgbColor(250, 235, 215);
            public static readonly RgbColor Aquamarine = new RgbColor(127, 255, 212);
            public static readonly RgbColor Azure = new RgbColor(240, 255, 255);
            public static readonly RgbColor Beige = new RgbColor(245, 245, 220);
            public static readonly RgbColor Bisque = new RgbColor(255, 228, 196);
            public static readonly RgbColor BlanchedAlmond = new RgbColor(255, 235, 205);
            public static readonly RgbColor BlueViolet = new RgbColor(138, 43, 226);
            public static readonly RgbColor Brown = new RgbColor(165, 42, 42);
            public static readonly RgbColor BurlyWood = new RgbColor(222, 184, 135);
            public static readonly RgbColor CadetBlue = new RgbColor(95, 158, 160);
            public static readonly RgbColor CadetBlueAlt = new RgbColor(95, 158, 160);
            public static readonly RgbColor Chocolate = new RgbColor(210, 105, 30);
            public static readonly RgbColor Coral = new RgbColor(255, 127, 80);
            public static readonly RgbColor CornflowerBlue = new RgbColor(100, 149, 237);
            public static readonly RgbColor Cornsilk = new RgbColor(255, 248, 220);
            public static readonly RgbColor Crimson = new RgbColor(220, 20, 60);
            /// <summary>
            /// Reading BasicColors runs its initializer first if it has not run yet; Cyan ends up
            /// equal to Aqua, 0,255,255.
            /// </summary>
            public static readonly RgbColor Cyan = BasicColors.Aqua;
            public static readonly RgbColor DarkBlue = new RgbColor(0, 0, 139);
            public static readonly RgbColor DarkCyan = new RgbColor(0, 139, 139);
            public static readonly RgbColor DarkGoldenrod = new RgbColor(184, 134, 11);
            public static readonly RgbColor DarkGray = new RgbColor(169, 169, 169);
            public static readonly RgbColor DarkGreen = new RgbColor(0, 100, 0);
            /// <summary>
            /// Copies DarkGray, declared a few lines above, so both hold 169,169,169.
            /// </summary>
            public static readonly RgbColor DarkGrayAlt = DarkGray;
            public static readonly RgbColor DarkKhaki = new RgbColor(189, 183, 107);
            public static readonly RgbColor DarkMagenta = new RgbColor(139, 0, 139);
            public static readonly RgbColor DarkOliveGreen = new RgbColor(85, 107, 47);
            public static readonly RgbColor DarkOrange = new RgbColor(255, 140, 0);
            public static readonly RgbColor DarkOrchid = new RgbColor(153, 50, 204);
            public static readonly RgbColor DarkRed = new RgbColor(139, 0, 0);
            public static readonly RgbColor DarkSalmon = new RgbColor(233, 150, 122);
            public static readonly RgbColor DarkSeaGreen = new RgbColor(143, 188, 143);
            public static readonly RgbColor DarkSlateBlue = new RgbColor(72, 61, 139);
            public static readonly RgbColor DarkSlateGray = new RgbColor(47, 79, 79);
            public static readonly RgbColor DarkSlateGrayAlt = DarkSlateGray;
            public static readonly RgbColor DarkTurquoise = new RgbColor(0, 206, 209);
            public static readonly RgbColor DarkViolet = new RgbColor(148, 0, 211);
            public static readonly RgbColor DeepPink = new RgbColor(255, 20, 147);
            public static readonly RgbColor DeepSkyBlue = new RgbColor(0, 191, 255);
            public static readonly RgbColor DeepSkyBlueCopy = new RgbColor(0, 191, 255);
            /// <summary>
            /// An alias of DeepSkyBlueCopy, which is declared just above and so is already set to
            /// 0,191,255 when this runs.
            /// </summary>
            public static readonly RgbColor DeepSkyBlueAlt = DeepSkyBlueCopy;
            public static readonly RgbColor DodgerBlue = new RgbColor(30, 144, 255);
            public static readonly RgbColor Firebrick = new RgbColor(178, 34, 34);
            public static readonly RgbColor FloralWhite = new RgbColor(255, 250, 240);
            public static readonly RgbColor ForestGreen = new RgbColor(34, 139, 34);
            public static readonly RgbColor Gainsboro = new RgbColor(220, 220, 220);
            public static readonly RgbColor GhostWhite = new RgbColor(248, 248, 255);
            public static readonly RgbColor Gold = new RgbColor(255, 215, 0);
            public static readonly RgbColor Goldenrod = new RgbColor(218, 165, 32);
            public static readonly RgbColor GreenYellow = new RgbColor(173, 255, 47);
            /// <summary>
            /// Taken from BasicColors, so this Gray is 128,128,128, the same as the basic one.
            /// </summary>
            public static readonly RgbColor Gray = BasicColors.Gray;
            public static readonly RgbColor Honeydew = new RgbColor(240, 255, 240);
            public static readonly RgbColor HotPink = new RgbColor(255, 105, 180);
            public static readonly RgbColor IndianRed = new RgbColor(205, 92, 92);
            public static readonly RgbColor Indigo = new RgbColor(75, 0, 130);
            public static readonly RgbColor Ivory = new RgbColor(255, 255, 240);
            public static readonly RgbColor Khaki = new RgbColor(240, 230, 140);
            public static readonly RgbColor Lavender = new RgbColor(230, 230, 250);
            public static readonly RgbColor LavenderBlush = new RgbColor(255, 240, 245);
            public static readonly RgbColor LawnGreen = new RgbColor(124, 252, 0);
            public static readonly RgbColor LemonChiffon = new RgbColor(255, 250, 205);
            public static readonly RgbColor LightBlue = new RgbColor(173, 216, 230);
            public static readonly RgbColor LightCoral = new RgbColor(240, 128, 128);
            public static readonly RgbColor LightCyan = new RgbColor(224, 255, 255);
            public static readonly RgbColor LightGoldenrodYellow = new RgbColor(250, 250, 210);
            public static readonly RgbColor LightGray = new RgbColor(211, 211, 211);
            public static readonly RgbColor LightGreen = new RgbColor(144, 238, 144);
            public static readonly RgbColor LightGrayAlt = LightGray;
            public static readonly RgbColor LightPink = new RgbColor(255, 182, 193);
            public static readonly RgbColor LightSalmon = new RgbColor(255, 160, 122);
            public static readonly RgbColor LightSeaGreen = new RgbColor(32, 178, 170);
            public static readonly RgbColor LightSkyBlue = new RgbColor(135, 206, 250);
            public static readonly RgbColor LightSlateGray = new RgbColor(119, 136, 153);
            public static readonly RgbColor LightSlateGrayAlt = LightSlateGray;
            public static readonly RgbColor LightSteelBlue = new RgbColor(176, 196, 222);
            public static readonly RgbColor LightYellow = new RgbColor(255, 255, 224);
            public static readonly RgbColor LimeGreen = new RgbColor(50, 205, 50);
            public static readonly RgbColor Linen = new RgbColor(250, 240, 230);
            /// <summary>
            /// Same value as BasicColors.Fuchsia, 255,0,255.
            /// </summary>
            public static readonly RgbColor Magenta = BasicColors.Fuchsia;
            public static readonly RgbColor MediumAquamarine = new RgbColor(102, 205, 170);
            public static readonly RgbColor MediumBlue = new RgbColor(0, 0, 205);
            public static readonly RgbColor MediumOrchid = new RgbColor(186, 85, 211);
            public static readonly RgbColor MediumPurple = new RgbColor(147, 112, 219);
            public static readonly RgbColor MediumSeaGreen = new RgbColor(60, 179, 113);
            public static readonly RgbColor MediumSlateBlue = new RgbColor(123, 104, 238);
            public static readonly RgbColor MediumSpringGreen = new RgbColor(0, 250, 154);
            public static readonly RgbColor MediumTurquoise = new RgbColor(72, 209, 204);
            public static readonly RgbColor MediumVioletRed = new RgbColor(199, 21, 133);
            public static readonly RgbColor MidnightBlue = new RgbColor(25, 25, 112);
            public static readonly RgbColor MintCream = new RgbColor(245, 255, 250);
            public static readonly RgbColor MistyRose = new RgbColor(255, 228, 225);
            public static readonly RgbColor Moccasin = new RgbColor(255, 228, 181);
            public static readonly RgbColor NavajoWhite = new RgbColor(255, 222, 173);
            public static readonly RgbColor OldLace = new RgbColor(253, 245, 230);
            public static readonly RgbColor OliveDrab = new RgbColor(107, 142, 35);
            public static readonly RgbColor OrangeRed = new RgbColor(255, 69, 0);
            public static readonly RgbColor Orchid = new RgbColor(218, 112, 214);
            public static readonly RgbColor PaleGoldenrod = new RgbColor(238, 232, 170);
            public static readonly RgbColor PaleGreen = new RgbColor(152, 251, 152);
            public static readonly RgbColor PaleTurquoise = new RgbColor(175, 238, 238);
            public static readonly RgbColor PaleVioletRed = new RgbColor(219, 112, 147);
            public static readonly RgbColor PapayaWhip = new RgbColor(255, 239, 213);
            public static readonly RgbColor PeachPuff = new RgbColor(255, 218, 185);
            public static readonly RgbColor Peru = new RgbColor(205, 133, 63);
            public static readonly RgbColor Pink = new RgbColor(255, 192, 203);
            public static readonly RgbColor Plum = new RgbColor(221, 160, 221);
            public static readonly RgbColor PowderBlue = new RgbColor(176, 224, 230);
            public static readonly RgbColor RosyBrown = new RgbColor(188, 143, 143);
            public static readonly RgbColor RoyalBlue = new RgbColor(65, 105, 225);
            public static readonly RgbColor SaddleBrown = new RgbColor(139, 69, 19);
            public static readonly RgbColor Salmon = new RgbColor(250, 128, 114);
            public static readonly RgbColor SandyBrown = new RgbColor(244, 164, 96);
            public static readonly RgbColor SeaGreen = new RgbColor(46, 139, 87);
            public static readonly RgbColor SeaShell = new RgbColor(255, 245, 238);
            public static readonly RgbColor Sienna = new RgbColor(160, 82, 45);
            public static readonly RgbColor SkyBlue = new RgbColor(135, 206, 235);
            public static readonly RgbColor SlateBlue = new RgbColor(106, 90, 205);
            public static readonly RgbColor SlateGray = new RgbColor(112, 128, 144);
            public static readonly RgbColor SlateGrayAlt = SlateGray;
            public static readonly RgbColor Snow = new RgbColor(255, 250, 250);
            public static readonly RgbColor SpringGreen = new RgbColor(0, 255, 127);
            public static readonly RgbColor SteelBlue = new RgbColor(70, 130, 180);
            public static readonly RgbColor Tan = new RgbColor(210, 180, 140);
            public static readonly RgbColor Thistle = new RgbColor(216, 191, 216);
            public static readonly RgbColor Tomato = new RgbColor(255, 99, 71);
            public static readonly RgbColor Turquoise = new RgbColor(64, 224, 208);
            public static readonly RgbColor Violet = new RgbColor(238, 130, 238);
            public static readonly RgbColor Wheat = new RgbColor(245, 222, 179);
            public static readonly RgbColor WhiteSmoke = new RgbColor(245, 245, 245);
            public static readonly RgbColor YellowGreen = new RgbColor(154, 205, 50);
        }
        public static class PurpleColors {
            public static readonly RgbColor RebeccaPurple = new RgbColor(102, 51, 153);
        }
        /// <summary>
        /// NamedColors reads Orange from here when it builds its dictionary.
        /// </summary>
        public static class OrangeColors {
            public static readonly RgbColor Orange = new RgbColor(255, 165, 0);
        }
    }
}
/// <summary>
/// Renders one spreadsheet sheet per call as a JPEG, using the inherited options for quality,
/// resolution, text overflow and default font.
/// </summary>
internal sealed class SpreadsheetPageImageWriter : JpgViewHandlerBase {
    /// <summary>
    /// Built on the first non-simple render and reused for the life of the instance; changes made
    /// to options after that point are not picked up on that path.
    /// </summary>
    private Aspose.Cells.Rendering.ImageOrPrintOptions imageOptions;
    private readonly SpreadsheetRenderer renderer;
    private SpreadsheetRenderer GetRenderer() {
        return renderer;
    }
    /// <summary>
    /// pageNumber goes to GetSheet unchanged, with no offset applied.
    /// </summary>
    protected internal override void WritePageStream(int pageNumber, System.IO.Stream stream) {
        // The simple path passes quality and both resolutions on every call and never touches the
        // cached options, so the overflow mode and the default font settings have no effect there.
        if (options.SpreadsheetOptions.UseSimpleRendering()) {
            GetRenderer().GetSheet(pageNumber).RenderToImage(stream, (int)options.Quality, options.SpreadsheetOptions.GetHorizontalResolution(), options.SpreadsheetOptions.GetVerticalResolution());
            return;
        }
        // Cached after the first call; see GetImageOptions.
        Aspose.Cells.Rendering.ImageOrPrintOptions printOptions = GetImageOptions();
        GetRenderer().GetSheet(pageNumber).RenderToImage(stream, printOptions);
    }
    private Aspose.Cells.Rendering.ImageOrPrintOptions GetImageOptions() {
        // Only the first call builds the object, so every later page reuses the same settings.
        if (imageOptions == null) {
            imageOptions = new Aspose.Cells.Rendering.ImageOrPrintOptions();
            // One image per sheet, so each call writes the whole sheet as a single JPEG.
            imageOptions.OnePagePerSheet = true;
            imageOptions.ImageType = Aspose.Cells.Drawing.ImageType.Jpeg;
            // Quality is cast to int here, the same as on the simple path.
            imageOptions.Quality = (int)options.Quality;
            imageOptions.HorizontalResolution = options.SpreadsheetOptions.GetHorizontalResolution();
            imageOptions.VerticalResolution = options.SpreadsheetOptions.GetVerticalResolution();
            // Turns the inherited text overflow mode into the library's TextCrossType through a
            // helper on SpreadsheetRenderer.
            imageOptions.TextCrossType = SpreadsheetRenderer.ToTextCrossType(options.SpreadsheetOptions.TextOverflowMode);
            // Only a non-empty font name changes these two settings; null or empty leaves
            // DefaultFont and CheckWorkbookDefaultFont at the library's values.
            if (!string.IsNullOrEmpty(options.DefaultFontName)) {
                imageOptions.DefaultFont = options.DefaultFontName;
                imageOptions.CheckWorkbookDefaultFont = false;
            }
        }
        return imageOptions;
    }
}
