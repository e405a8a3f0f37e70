/*
 * Maps CSS color keywords to ArgbColor values. The nested CssLevel1 to CssLevel4 classes hold the
 * colors as read-only static fields, most of them built with FromRgb and so fully opaque, while a
 * few simply reuse another field's value. The KnownColors static constructor copies them into a
 * private dictionary keyed by lowercase name. TryFind is the lookup entry point: it trims and
 * lowercases the caller's keyword, then queries that dictionary, and it falls back to Transparent
 * whenever the keyword is blank or unknown. The dictionary is private to KnownColors and is
 * written only in its static constructor, so after the first use of the class the set of names is
 * fixed.
 */
namespace GalnoRas.Editor.HtmlCss.Css.DataTypes {
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;

  partial struct ArgbColor {
    /// <summary>
    /// Nested inside ArgbColor, so this class and the CssLevel classes within it can call the
    /// struct's FromRgb factory by its bare name. Adding a color takes two steps: declare a field
    /// in the matching CssLevel class, and register it by name in the static constructor below. A
    /// field that is never added to the dictionary can still be read directly, but TryFind will not
    /// find it.
    /// </summary>
    public static class KnownColors {
      /// <summary>
      /// Every key is stored in lowercase, and the dictionary uses the default comparer, which
      /// matches strings ordinally and case-sensitively. A lookup must therefore be normalized
      /// first, as TryFind does; an unnormalized key such as "Red" or " red" would miss. The
      /// attribute only hides the field from debugger views and does not affect lookups.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      static readonly Dictionary<string, ArgbColor> namedColors; 

      /// <summary>
      /// Assigned in the static constructor as default(ArgbColor), so all four bytes, alpha
      /// included, are zero. As a result both IsEmpty and IsFullyTransparent are true for it.
      /// </summary>
      public static readonly ArgbColor Empty; 

      /// <summary>
      /// Copied from Empty, so the two values are identical. They compare equal under ==, share a
      /// hash code, and both serialize as "transparent", which means no code can tell them apart.
      /// </summary>
      public static readonly ArgbColor Transparent; 

      /// <summary>
      /// Runs once, before the first access to any static member of KnownColors. Reading a
      /// CssLevelN field here also triggers that nested class's own field initializers, so every
      /// color is already built by the time it is added. Dictionary.Add throws ArgumentException on
      /// a duplicate key. Registering a name twice would therefore make this constructor fail, and
      /// every later use of KnownColors would then throw TypeInitializationException.
      /// </summary>
      static KnownColors() {
        // default zero-fills the whole explicit-layout struct, so the overlapping argbValue is 0
        // as well as each of the four channel bytes.
        Empty = default(ArgbColor);

        Transparent = Empty;

        namedColors = new Dictionary<string, ArgbColor>();
        // "empty" is accepted as a keyword in its own right. It maps to the same all-zero value as
        // "transparent", so TryFind("empty") returns true with a fully transparent output.
        namedColors.Add("empty", KnownColors.Empty);
        namedColors.Add("transparent", KnownColors.Transparent);

        // The CSS level 1 names come first. The first read of a KnownColors.CssLevel1 field runs
        // that class's initializers, and each of them calls FromRgb, which sets alpha to 255.
        namedColors.Add("black", KnownColors.CssLevel1.Black);
        namedColors.Add("silver", KnownColors.CssLevel1.Silver);
        namedColors.Add("gray", KnownColors.CssLevel1.Gray);
        namedColors.Add("white", KnownColors.CssLevel1.White);
        namedColors.Add("maroon", KnownColors.CssLevel1.Maroon);
        namedColors.Add("red", KnownColors.CssLevel1.Red);
        namedColors.Add("purple", KnownColors.CssLevel1.Purple);
        namedColors.Add("fuchsia", KnownColors.CssLevel1.Fuchsia);
        namedColors.Add("green", KnownColors.CssLevel1.Green);
        namedColors.Add("lime", KnownColors.CssLevel1.Lime);
        namedColors.Add("olive", KnownColors.CssLevel1.Olive);
        namedColors.Add("yellow", KnownColors.CssLevel1.Yellow);
        namedColors.Add("navy", KnownColors.CssLevel1.Navy);
        namedColors.Add("blue", KnownColors.CssLevel1.Blue);
        namedColors.Add("teal", KnownColors.CssLevel1.Teal);
        namedColors.Add("aqua", KnownColors.CssLevel1.Aqua);

        // Orange is the only entry taken from CssLevel2.
        namedColors.Add("orange", KnownColors.CssLevel2.Orange);

        // The CssLevel3 names are listed alphabetically. Some of them are aliases whose fields
        // reuse another color, for example cyan, magenta and the "grey" spellings, so several keys
        // resolve to equal values.
        namedColors.Add("aliceblue", KnownColors.CssLevel3.Aliceblue);
        namedColors.Add("antiquewhite", KnownColors.CssLevel3.Antiquewhite);
        namedColors.Add("aquamarine", KnownColors.CssLevel3.Aquamarine);
        namedColors.Add("azure", KnownColors.CssLevel3.Azure);
        namedColors.Add("beige", KnownColors.CssLevel3.Beige);
        namedColors.Add("bisque", KnownColors.CssLevel3.Bisque);
        namedColors.Add("blanchedalmond", KnownColors.CssLevel3.Blanchedalmond);
        namedColors.Add("blueviolet", KnownColors.CssLevel3.Blueviolet);
        namedColors.Add("brown", KnownColors.CssLevel3.Brown);
        namedColors.Add("burlywood", KnownColors.CssLevel3.Burlywood);
        namedColors.Add("cadetblue", KnownColors.CssLevel3.Cadetblue);
        namedColors.Add("chartreuse", KnownColors.CssLevel3.Chartreuse);
        namedColors.Add("chocolate", KnownColors.CssLevel3.Chocolate);
        namedColors.Add("coral", KnownColors.CssLevel3.Coral);
        namedColors.Add("cornflowerblue", KnownColors.CssLevel3.Cornflowerblue);
        namedColors.Add("cornsilk", KnownColors.CssLevel3.Cornsilk);
        namedColors.Add("crimson", KnownColors.CssLevel3.Crimson);
        // CssLevel3.Cyan is CssLevel1.Aqua, so "cyan" and "aqua" return equal colors. Once a color
        // has been resolved, nothing records which of the two keywords was written.
        namedColors.Add("cyan", KnownColors.CssLevel3.Cyan);
        namedColors.Add("darkblue", KnownColors.CssLevel3.Darkblue);
        namedColors.Add("darkcyan", KnownColors.CssLevel3.Darkcyan);
        namedColors.Add("darkgoldenrod", KnownColors.CssLevel3.Darkgoldenrod);
        namedColors.Add("darkgray", KnownColors.CssLevel3.Darkgray);
        namedColors.Add("darkgreen", KnownColors.CssLevel3.Darkgreen);
        // "darkgray" and "darkgrey" are different keys, so the dictionary accepts both even though
        // they hold the same color. Every gray/grey pair in this list follows the same pattern.
        namedColors.Add("darkgrey", KnownColors.CssLevel3.Darkgrey);
        namedColors.Add("darkkhaki", KnownColors.CssLevel3.Darkkhaki);
        namedColors.Add("darkmagenta", KnownColors.CssLevel3.Darkmagenta);
        namedColors.Add("darkolivegreen", KnownColors.CssLevel3.Darkolivegreen);
        namedColors.Add("darkorange", KnownColors.CssLevel3.Darkorange);
        namedColors.Add("darkorchid", KnownColors.CssLevel3.Darkorchid);
        namedColors.Add("darkred", KnownColors.CssLevel3.Darkred);
        namedColors.Add("darksalmon", KnownColors.CssLevel3.Darksalmon);
        namedColors.Add("darkseagreen", KnownColors.CssLevel3.Darkseagreen);
        namedColors.Add("darkslateblue", KnownColors.CssLevel3.Darkslateblue);
        namedColors.Add("darkslategray", KnownColors.CssLevel3.Darkslategray);
        namedColors.Add("darkslategrey", KnownColors.CssLevel3.Darkslategrey);
        namedColors.Add("darkturquoise", KnownColors.CssLevel3.Darkturquoise);
        namedColors.Add("darkviolet", KnownColors.CssLevel3.Darkviolet);
        namedColors.Add("deeppink", KnownColors.CssLevel3.Deeppink);
        namedColors.Add("deepskyblue", KnownColors.CssLevel3.Deepskyblue);
        namedColors.Add("dimgray", KnownColors.CssLevel3.Dimgray);
        namedColors.Add("dimgrey", KnownColors.CssLevel3.Dimgrey);
        namedColors.Add("dodgerblue", KnownColors.CssLevel3.Dodgerblue);
        namedColors.Add("firebrick", KnownColors.CssLevel3.Firebrick);
        namedColors.Add("floralwhite", KnownColors.CssLevel3.Floralwhite);
        namedColors.Add("forestgreen", KnownColors.CssLevel3.Forestgreen);
        namedColors.Add("gainsboro", KnownColors.CssLevel3.Gainsboro);
        namedColors.Add("ghostwhite", KnownColors.CssLevel3.Ghostwhite);
        namedColors.Add("gold", KnownColors.CssLevel3.Gold);
        namedColors.Add("goldenrod", KnownColors.CssLevel3.Goldenrod);
        namedColors.Add("greenyellow", KnownColors.CssLevel3.Greenyellow);
        namedColors.Add("grey", KnownColors.CssLevel3.Grey);
        namedColors.Add("honeydew", KnownColors.CssLevel3.Honeydew);
        namedColors.Add("hotpink", KnownColors.CssLevel3.Hotpink);
        namedColors.Add("indianred", KnownColors.CssLevel3.Indianred);
        namedColors.Add("indigo", KnownColors.CssLevel3.Indigo);
        namedColors.Add("ivory", KnownColors.CssLevel3.Ivory);
        namedColors.Add("khaki", KnownColors.CssLevel3.Khaki);
        namedColors.Add("lavender", KnownColors.CssLevel3.Lavender);
        namedColors.Add("lavenderblush", KnownColors.CssLevel3.Lavenderblush);
        namedColors.Add("lawngreen", KnownColors.CssLevel3.Lawngreen);
        namedColors.Add("lemonchiffon", KnownColors.CssLevel3.Lemonchiffon);
        namedColors.Add("lightblue", KnownColors.CssLevel3.Lightblue);
        namedColors.Add("lightcoral", KnownColors.CssLevel3.Lightcoral);
        namedColors.Add("lightcyan", KnownColors.CssLevel3.Lightcyan);
        namedColors.Add("lightgoldenrodyellow",
          KnownColors.CssLevel3.Lightgoldenrodyellow);
        namedColors.Add("lightgray", KnownColors.CssLevel3.Lightgray);
        namedColors.Add("lightgreen", KnownColors.CssLevel3.Lightgreen);
        namedColors.Add("lightgrey", KnownColors.CssLevel3.Lightgrey);
        namedColors.Add("lightpink", KnownColors.CssLevel3.Lightpink);
        namedColors.Add("lightsalmon", KnownColors.CssLevel3.Lightsalmon);
        namedColors.Add("lightseagreen", KnownColors.CssLevel3.Lightseagreen);
        namedColors.Add("lightskyblue", KnownColors.CssLevel3.Lightskyblue);
        namedColors.Add("lightslategray", KnownColors.CssLevel3.Lightslategray);
        namedColors.Add("lightslategrey", KnownColors.CssLevel3.Lightslategrey);
        namedColors.Add("lightsteelblue", KnownColors.CssLevel3.Lightsteelblue);
        namedColors.Add("lightyellow", KnownColors.CssLevel3.Lightyellow);
        namedColors.Add("limegreen", KnownColors.CssLevel3.Limegreen);
        namedColors.Add("linen", KnownColors.CssLevel3.Linen);
        namedColors.Add("magenta", KnownColors.CssLevel3.Magenta);
        namedColors.Add("mediumaquamarine",
          KnownColors.CssLevel3.Mediumaquamarine);
        namedColors.Add("mediumblue", KnownColors.CssLevel3.Mediumblue);
        namedColors.Add("mediumorchid", KnownColors.CssLevel3.Mediumorchid);
        namedColors.Add("mediumpurple", KnownColors.CssLevel3.Mediumpurple);
        namedColors.Add("mediumseagreen", KnownColors.CssLevel3.Mediumseagreen);
        namedColors.Add("mediumslateblue", KnownColors.CssLevel3.Mediumslateblue);
        namedColors.Add("mediumspringgreen",
          KnownColors.CssLevel3.Mediumspringgreen);
        namedColors.Add("mediumturquoise", KnownColors.CssLevel3.Mediumturquoise);
        namedColors.Add("mediumvioletred", KnownColors.CssLevel3.Mediumvioletred);
        namedColors.Add("midnightblue", KnownColors.CssLevel3.Midnightblue);
        namedColors.Add("mintcream", KnownColors.CssLevel3.Mintcream);
        namedColors.Add("mistyrose", KnownColors.CssLevel3.Mistyrose);
        namedColors.Add("moccasin", KnownColors.CssLevel3.Moccasin);
        namedColors.Add("navajowhite", KnownColors.CssLevel3.Navajowhite);
        namedColors.Add("oldlace", KnownColors.CssLevel3.Oldlace);
        namedColors.Add("olivedrab", KnownColors.CssLevel3.Olivedrab);
        namedColors.Add("orangered", KnownColors.CssLevel3.Orangered);
        namedColors.Add("orchid", KnownColors.CssLevel3.Orchid);
        namedColors.Add("palegoldenrod", KnownColors.CssLevel3.Palegoldenrod);
        namedColors.Add("palegreen", KnownColors.CssLevel3.Palegreen);
        namedColors.Add("paleturquoise", KnownColors.CssLevel3.Paleturquoise);
        namedColors.Add("palevioletred", KnownColors.CssLevel3.Palevioletred);
        namedColors.Add("papayawhip", KnownColors.CssLevel3.Papayawhip);
        namedColors.Add("peachpuff", KnownColors.CssLevel3.Peachpuff);
        namedColors.Add("peru", KnownColors.CssLevel3.Peru);
        namedColors.Add("pink", KnownColors.CssLevel3.Pink);
        namedColors.Add("plum", KnownColors.CssLevel3.Plum);
        namedColors.Add("powderblue", KnownColors.CssLevel3.Powderblue);
        namedColors.Add("rosybrown", KnownColors.CssLevel3.Rosybrown);
        namedColors.Add("royalblue", KnownColors.CssLevel3.Royalblue);
        namedColors.Add("saddlebrown", KnownColors.CssLevel3.Saddlebrown);
        namedColors.Add("salmon", KnownColors.CssLevel3.Salmon);
        namedColors.Add("sandybrown", KnownColors.CssLevel3.Sandybrown);
        namedColors.Add("seagreen", KnownColors.CssLevel3.Seagreen);
        namedColors.Add("seashell", KnownColors.CssLevel3.Seashell);
        namedColors.Add("sienna", KnownColors.CssLevel3.Sienna);
        namedColors.Add("skyblue", KnownColors.CssLevel3.Skyblue);
        namedColors.Add("slateblue", KnownColors.CssLevel3.Slateblue);
        namedColors.Add("slategray", KnownColors.CssLevel3.Slategray);
        namedColors.Add("slategrey", KnownColors.CssLevel3.Slategrey);
        namedColors.Add("snow", KnownColors.CssLevel3.Snow);
        namedColors.Add("springgreen", KnownColors.CssLevel3.Springgreen);
        namedColors.Add("steelblue", KnownColors.CssLevel3.Steelblue);
        namedColors.Add("tan", KnownColors.CssLevel3.Tan);
        namedColors.Add("thistle", KnownColors.CssLevel3.Thistle);
        namedColors.Add("tomato", KnownColors.CssLevel3.Tomato);
        namedColors.Add("turquoise", KnownColors.CssLevel3.Turquoise);
        namedColors.Add("violet", KnownColors.CssLevel3.Violet);
        namedColors.Add("wheat", KnownColors.CssLevel3.Wheat);
        namedColors.Add("whitesmoke", KnownColors.CssLevel3.Whitesmoke);
        namedColors.Add("yellowgreen", KnownColors.CssLevel3.Yellowgreen);

        // rebeccapurple is the only CssLevel4 entry and the last one registered. No later code
        // adds names, so this line ends the keyword set.
        namedColors.Add("rebeccapurple", KnownColors.CssLevel4.Rebeccapurple);
      }

      /// <summary>
      /// Determines whether a named color exists.
      /// </summary>
      /// <param name="keyword">The color name.</param>
      /// <param name="output">The instance of the color if found.</param>
      /// <returns>True if the keyword is a known color.</returns>
      public static bool TryFind(
        string keyword,
        out ArgbColor output) {
        // IsNullOrWhiteSpace catches null, "" and whitespace-only input such as "   ". Without
        // this check keyword.Trim() would throw on null. The out parameter must also be assigned
        // on every return path, which is why output is set here.
        if (string.IsNullOrWhiteSpace(keyword)) {
          output = KnownColors.Transparent;
          return false;
        }

        // Trimming and invariant lowercasing turn "  DarkOrange " into "darkorange", which matches
        // the stored key. ToLowerInvariant is used because culture-sensitive lowercasing can
        // change letters in some cultures, such as the Turkish mapping of 'I', and that would make
        // a keyword like "INDIGO" miss.
        var normalizedKeyword = keyword.Trim().ToLowerInvariant();

        // TryGetValue leaves output as default(ArgbColor) when the key is absent, and hands back
        // the stored copy of the struct when the key is found.
        var result = namedColors.TryGetValue(normalizedKeyword, out output);

        // Transparent equals default(ArgbColor), so this reset yields the same value TryGetValue
        // already produced on a miss. The output alone therefore cannot tell a miss from a hit on
        // "transparent" or "empty"; callers must check the returned bool.
        if (result == false) {
          output = KnownColors.Transparent;
        }

        // True only for a trimmed, lowercased keyword that was registered in the static
        // constructor.
        return result;
      }

      /// <summary>
      /// Named colors from the CSS 1 specification.
      /// </summary>
      /// <remarks>
      /// https://www.w3.org/TR/CSS1/#color-units
      /// </remarks>
      public static class CssLevel1 {
        /// <summary>
        /// CssLevel1 declares no static constructor, so its field initializers run in declaration
        /// order at some point before the first read of any of its fields. Every value here is
        /// fully opaque and therefore serializes through ToRGB; for example, Black gives "rgb(0, 0,
        /// 0)".
        /// </summary>
        public static readonly ArgbColor
          Black = FromRgb(0x00, 0x00, 0x00);
        public static readonly ArgbColor
          Silver = FromRgb(0xC0, 0xC0, 0xC0);
        public static readonly ArgbColor Gray = FromRgb(0x80, 0x80, 0x80);
        public static readonly ArgbColor
          White = FromRgb(0xFF, 0xFF, 0xFF);
        public static readonly ArgbColor
          Maroon = FromRgb(0x80, 0x00, 0x00);
        public static readonly ArgbColor Red = FromRgb(0xFF, 0x00, 0x00);
        public static readonly ArgbColor
          Purple = FromRgb(0x80, 0x00, 0x80);
        public static readonly ArgbColor
          Fuchsia = FromRgb(0xFF, 0x00, 0xFF);
        public static readonly ArgbColor
          Green = FromRgb(0x00, 0x80, 0x00);
        public static readonly ArgbColor Lime = FromRgb(0x00, 0xFF, 0x00);
        public static readonly ArgbColor
          Olive = FromRgb(0x80, 0x80, 0x00);
        public static readonly ArgbColor
          Yellow = FromRgb(0xFF, 0xFF, 0x00);
        public static readonly ArgbColor Navy = FromRgb(0x00, 0x00, 0x80);
        public static readonly ArgbColor Blue = FromRgb(0x00, 0x00, 0xFF);
        public static readonly ArgbColor Teal = FromRgb(0x00, 0x80, 0x80);
        /// <summary>
        /// CssLevel3.Cyan reads this field, so changing Aqua also changes what "cyan" resolves to.
        /// </summary>
        public static readonly ArgbColor Aqua = FromRgb(0x00, 0xFF, 0xFF);
      }

      /// <summary>
      /// Named colors from the CSS 2 specification.
      /// </summary>
      public static class CssLevel2 {
        // https://www.w3.org/TR/CSS21/syndata.html#color-units
        public static readonly ArgbColor
          Orange = FromRgb(0xFF, 0xA5, 0x00);
      }

      /// <summary>
      /// Named colors from the CSS 3 module.
      /// </summary>
      /// <remarks>
      /// https://www.w3.org/TR/css-color-3/#svg-color
      /// </remarks>
      public static class CssLevel3 {
        /// <summary>
        /// CssLevel3 fields are initialized from top to bottom. That order matters for the alias
        /// fields further down that read fields of this same class.
        /// </summary>
        public static readonly ArgbColor
          Aliceblue = FromRgb(0xF0, 0xF8, 0xFF);
        public static readonly ArgbColor
          Antiquewhite = FromRgb(0xFA, 0xEB, 0xD7);
        public static readonly ArgbColor
          Aquamarine = FromRgb(0x7F, 0xFF, 0xD4);
        public static readonly ArgbColor
          Azure = FromRgb(0xF0, 0xFF, 0xFF);
        public static readonly ArgbColor
          Beige = FromRgb(0xF5, 0xF5, 0xDC);
        public static readonly ArgbColor
          Bisque = FromRgb(0xFF, 0xE4, 0xC4);
        public static readonly ArgbColor
          Blanchedalmond = FromRgb(0xFF, 0xEB, 0xCD);
        public static readonly ArgbColor
          Blueviolet = FromRgb(0x8A, 0x2B, 0xE2);
        public static readonly ArgbColor
          Brown = FromRgb(0xA5, 0x2A, 0x2A);
        public static readonly ArgbColor
          Burlywood = FromRgb(0xDE, 0xB8, 0x87);
        public static readonly ArgbColor
          Cadetblue = FromRgb(0x5F, 0x9E, 0xA0);
        public static readonly ArgbColor
          Chartreuse = FromRgb(0x7F, 0xFF, 0x00);
        public static readonly ArgbColor
          Chocolate = FromRgb(0xD2, 0x69, 0x1E);
        public static readonly ArgbColor
          Coral = FromRgb(0xFF, 0x7F, 0x50);
        public static readonly ArgbColor
          Cornflowerblue = FromRgb(0x64, 0x95, 0xED);
        public static readonly ArgbColor
          Cornsilk = FromRgb(0xFF, 0xF8, 0xDC);
        public static readonly ArgbColor
          Crimson = FromRgb(0xDC, 0x14, 0x3C);
        /// <summary>
        /// Reading a field of another class triggers that class's initialization if it has not run
        /// yet. So this alias gets the finished Aqua value whichever of the two classes is touched
        /// first.
        /// </summary>
        public static readonly ArgbColor Cyan = CssLevel1.Aqua;
        public static readonly ArgbColor
          Darkblue = FromRgb(0x00, 0x00, 0x8B);
        public static readonly ArgbColor
          Darkcyan = FromRgb(0x00, 0x8B, 0x8B);
        public static readonly ArgbColor
          Darkgoldenrod = FromRgb(0xB8, 0x86, 0x0B);
        public static readonly ArgbColor
          Darkgray = FromRgb(0xA9, 0xA9, 0xA9);
        public static readonly ArgbColor
          Darkgreen = FromRgb(0x00, 0x64, 0x00);
        /// <summary>
        /// A same-class alias depends on declaration order. Darkgray is declared above this line,
        /// so it is already set when this initializer runs. If this line moved above Darkgray, it
        /// would read the field before its initializer ran and get default(ArgbColor), and
        /// "darkgrey" would then resolve to a transparent color.
        /// </summary>
        public static readonly ArgbColor Darkgrey = Darkgray;
        public static readonly ArgbColor
          Darkkhaki = FromRgb(0xBD, 0xB7, 0x6B);
        public static readonly ArgbColor
          Darkmagenta = FromRgb(0x8B, 0x00, 0x8B);
        public static readonly ArgbColor
          Darkolivegreen = FromRgb(0x55, 0x6B, 0x2F);
        public static readonly ArgbColor
          Darkorange = FromRgb(0xFF, 0x8C, 0x00);
        public static readonly ArgbColor
          Darkorchid = FromRgb(0x99, 0x32, 0xCC);
        public static readonly ArgbColor
          Darkred = FromRgb(0x8B, 0x00, 0x00);
        public static readonly ArgbColor
          Darksalmon = FromRgb(0xE9, 0x96, 0x7A);
        public static readonly ArgbColor
          Darkseagreen = FromRgb(0x8F, 0xBC, 0x8F);
        public static readonly ArgbColor
          Darkslateblue = FromRgb(0x48, 0x3D, 0x8B);
        public static readonly ArgbColor
          Darkslategray = FromRgb(0x2F, 0x4F, 0x4F);
        /// <summary>
        /// Must stay below Darkslategray, for the same declaration-order reason as Darkgrey.
        /// </summary>
        public static readonly ArgbColor Darkslategrey = Darkslategray;
        public static readonly ArgbColor
          Darkturquoise = FromRgb(0x00, 0xCE, 0xD1);
        public static readonly ArgbColor
          Darkviolet = FromRgb(0x94, 0x00, 0xD3);
        public static readonly ArgbColor
          Deeppink = FromRgb(0xFF, 0x14, 0x93);
        public static readonly ArgbColor
          Deepskyblue = FromRgb(0x00, 0xBF, 0xFF);
        public static readonly ArgbColor
          Dimgray = FromRgb(0x69, 0x69, 0x69);
        /// <summary>
        /// Must stay below Dimgray, for the same declaration-order reason as Darkgrey.
        /// </summary>
        public static readonly ArgbColor Dimgrey = Dimgray;
        public static readonly ArgbColor
          Dodgerblue = FromRgb(0x1E, 0x90, 0xFF);
        public static readonly ArgbColor
          Firebrick = FromRgb(0xB2, 0x22, 0x22);
        public static readonly ArgbColor
          Floralwhite = FromRgb(0xFF, 0xFA, 0xF0);
        public static readonly ArgbColor
          Forestgreen = FromRgb(0x22, 0x8B, 0x22);
        public static readonly ArgbColor
          Gainsboro = FromRgb(0xDC, 0xDC, 0xDC);
        public static readonly ArgbColor
          Ghostwhite = FromRgb(0xF8, 0xF8, 0xFF);
        public static readonly ArgbColor
          Gold = FromRgb(0xFF, 0xD7, 0x00);
        public static readonly ArgbColor
          Goldenrod = FromRgb(0xDA, 0xA5, 0x20);
        public static readonly ArgbColor
          Greenyellow = FromRgb(0xAD, 0xFF, 0x2F);
        /// <summary>
        /// This is a cross-class alias like Cyan, so its position within this class does not
        /// matter.
        /// </summary>
        public static readonly ArgbColor Grey = CssLevel1.Gray;
        public static readonly ArgbColor
          Honeydew = FromRgb(0xF0, 0xFF, 0xF0);
        public static readonly ArgbColor
          Hotpink = FromRgb(0xFF, 0x69, 0xB4);
        public static readonly ArgbColor
          Indianred = FromRgb(0xCD, 0x5C, 0x5C);
        public static readonly ArgbColor
          Indigo = FromRgb(0x4B, 0x00, 0x82);
        public static readonly ArgbColor
          Ivory = FromRgb(0xFF, 0xFF, 0xF0);
        public static readonly ArgbColor
          Khaki = FromRgb(0xF0, 0xE6, 0x8C);
        public static readonly ArgbColor
          Lavender = FromRgb(0xE6, 0xE6, 0xFA);
        public static readonly ArgbColor
          Lavenderblush = FromRgb(0xFF, 0xF0, 0xF5);
        public static readonly ArgbColor
          Lawngreen = FromRgb(0x7C, 0xFC, 0x00);
        public static readonly ArgbColor
          Lemonchiffon = FromRgb(0xFF, 0xFA, 0xCD);
        public static readonly ArgbColor
          Lightblue = FromRgb(0xAD, 0xD8, 0xE6);
        public static readonly ArgbColor
          Lightcoral = FromRgb(0xF0, 0x80, 0x80);
        public static readonly ArgbColor
          Lightcyan = FromRgb(0xE0, 0xFF, 0xFF);
        public static readonly ArgbColor
          Lightgoldenrodyellow = FromRgb(0xFA, 0xFA, 0xD2);
        public static readonly ArgbColor
          Lightgray = FromRgb(0xD3, 0xD3, 0xD3);
        public static readonly ArgbColor
          Lightgreen = FromRgb(0x90, 0xEE, 0x90);
        /// <summary>
        /// Must stay below Lightgray, for the same declaration-order reason as Darkgrey.
        /// </summary>
        public static readonly ArgbColor Lightgrey = Lightgray;
        public static readonly ArgbColor
          Lightpink = FromRgb(0xFF, 0xB6, 0xC1);
        public static readonly ArgbColor
          Lightsalmon = FromRgb(0xFF, 0xA0, 0x7A);
        public static readonly ArgbColor
          Lightseagreen = FromRgb(0x20, 0xB2, 0xAA);
        public static readonly ArgbColor
          Lightskyblue = FromRgb(0x87, 0xCE, 0xFA);
        public static readonly ArgbColor
          Lightslategray = FromRgb(0x77, 0x88, 0x99);
        /// <summary>
        /// Must stay below Lightslategray, for the same declaration-order reason as Darkgrey.
        /// </summary>
        public static readonly ArgbColor Lightslategrey = Lightslategray;
        public static readonly ArgbColor
          Lightsteelblue = FromRgb(0xB0, 0xC4, 0xDE);
        public static readonly ArgbColor
          Lightyellow = FromRgb(0xFF, 0xFF, 0xE0);
        public static readonly ArgbColor
          Limegreen = FromRgb(0x32, 0xCD, 0x32);
        public static readonly ArgbColor
          Linen = FromRgb(0xFA, 0xF0, 0xE6);
        /// <summary>
        /// Equal to CssLevel1.Fuchsia, so "magenta" and "fuchsia" return equal colors.
        /// </summary>
        public static readonly ArgbColor
          Magenta = CssLevel1.Fuchsia;
        public static readonly ArgbColor
          Mediumaquamarine = FromRgb(0x66, 0xCD, 0xAA);
        public static readonly ArgbColor
          Mediumblue = FromRgb(0x00, 0x00, 0xCD);
        public static readonly ArgbColor
          Mediumorchid = FromRgb(0xBA, 0x55, 0xD3);
        public static readonly ArgbColor
          Mediumpurple = FromRgb(0x93, 0x70, 0xDB);
        public static readonly ArgbColor
          Mediumseagreen = FromRgb(0x3C, 0xB3, 0x71);
        public static readonly ArgbColor
          Mediumslateblue = FromRgb(0x7B, 0x68, 0xEE);
        public static readonly ArgbColor
          Mediumspringgreen = FromRgb(0x00, 0xFA, 0x9A);
        public static readonly ArgbColor
          Mediumturquoise = FromRgb(0x48, 0xD1, 0xCC);
        public static readonly ArgbColor
          Mediumvioletred = FromRgb(0xC7, 0x15, 0x85);
        public static readonly ArgbColor
          Midnightblue = FromRgb(0x19, 0x19, 0x70);
        public static readonly ArgbColor
          Mintcream = FromRgb(0xF5, 0xFF, 0xFA);
        public static readonly ArgbColor
          Mistyrose = FromRgb(0xFF, 0xE4, 0xE1);
        public static readonly ArgbColor
          Moccasin = FromRgb(0xFF, 0xE4, 0xB5);
        public static readonly ArgbColor
          Navajowhite = FromRgb(0xFF, 0xDE, 0xAD);
        public static readonly ArgbColor
          Oldlace = FromRgb(0xFD, 0xF5, 0xE6);
        public static readonly ArgbColor
          Olivedrab = FromRgb(0x6B, 0x8E, 0x23);
        public static readonly ArgbColor
          Orangered = FromRgb(0xFF, 0x45, 0x00);
        public static readonly ArgbColor
          Orchid = FromRgb(0xDA, 0x70, 0xD6);
        public static readonly ArgbColor
          Palegoldenrod = FromRgb(0xEE, 0xE8, 0xAA);
        public static readonly ArgbColor
          Palegreen = FromRgb(0x98, 0xFB, 0x98);
        public static readonly ArgbColor
          Paleturquoise = FromRgb(0xAF, 0xEE, 0xEE);
        public static readonly ArgbColor
          Palevioletred = FromRgb(0xDB, 0x70, 0x93);
        public static readonly ArgbColor
          Papayawhip = FromRgb(0xFF, 0xEF, 0xD5);
        public static readonly ArgbColor
          Peachpuff = FromRgb(0xFF, 0xDA, 0xB9);
        public static readonly ArgbColor
          Peru = FromRgb(0xCD, 0x85, 0x3F);
        public static readonly ArgbColor
          Pink = FromRgb(0xFF, 0xC0, 0xCB);
        public static readonly ArgbColor
          Plum = FromRgb(0xDD, 0xA0, 0xDD);
        public static readonly ArgbColor
          Powderblue = FromRgb(0xB0, 0xE0, 0xE6);
        public static readonly ArgbColor
          Rosybrown = FromRgb(0xBC, 0x8F, 0x8F);
        public static readonly ArgbColor
          Royalblue = FromRgb(0x41, 0x69, 0xE1);
        public static readonly ArgbColor
          Saddlebrown = FromRgb(0x8B, 0x45, 0x13);
        public static readonly ArgbColor
          Salmon = FromRgb(0xFA, 0x80, 0x72);
        public static readonly ArgbColor
          Sandybrown = FromRgb(0xF4, 0xA4, 0x60);
        public static readonly ArgbColor
          Seagreen = FromRgb(0x2E, 0x8B, 0x57);
        public static readonly ArgbColor
          Seashell = FromRgb(0xFF, 0xF5, 0xEE);
        public static readonly ArgbColor
          Sienna = FromRgb(0xA0, 0x52, 0x2D);
        public static readonly ArgbColor
          Skyblue = FromRgb(0x87, 0xCE, 0xEB);
        public static readonly ArgbColor
          Slateblue = FromRgb(0x6A, 0x5A, 0xCD);
        public static readonly ArgbColor
          Slategray = FromRgb(0x70, 0x80, 0x90);
        /// <summary>
        /// Must stay below Slategray, for the same declaration-order reason as Darkgrey.
        /// </summary>
        public static readonly ArgbColor Slategrey = Slategray;
        public static readonly ArgbColor
          Snow = FromRgb(0xFF, 0xFA, 0xFA);
        public static readonly ArgbColor
          Springgreen = FromRgb(0x00, 0xFF, 0x7F);
        public static readonly ArgbColor
          Steelblue = FromRgb(0x46, 0x82, 0xB4);
        public static readonly ArgbColor
          Tan = FromRgb(0xD2, 0xB4, 0x8C);
        public static readonly ArgbColor
          Thistle = FromRgb(0xD8, 0xBF, 0xD8);
        public static readonly ArgbColor
          Tomato = FromRgb(0xFF, 0x63, 0x47);
        public static readonly ArgbColor
          Turquoise = FromRgb(0x40, 0xE0, 0xD0);
        public static readonly ArgbColor
          Violet = FromRgb(0xEE, 0x82, 0xEE);
        public static readonly ArgbColor
          Wheat = FromRgb(0xF5, 0xDE, 0xB3);
        public static readonly ArgbColor
          Whitesmoke = FromRgb(0xF5, 0xF5, 0xF5);
        public static readonly ArgbColor
          Yellowgreen = FromRgb(0x9A, 0xCD, 0x32);
      }

      /// <summary>
      /// Named colors from CSS 4 module.
      /// </summary>
      /// <remarks>
      /// https://www.w3.org/TR/css-color-4/
      /// </remarks>
      public static class CssLevel4 {
        /// <summary>
        /// Built with FromRgb like the other levels, so it is fully opaque and serializes as rgb()
        /// text.
        /// </summary>
        public static readonly ArgbColor
          Rebeccapurple = FromRgb(0x66, 0x33, 0x99);
      }
    }
  }
}
