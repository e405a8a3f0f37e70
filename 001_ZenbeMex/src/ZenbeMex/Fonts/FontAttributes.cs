/*
 * Reads font attributes by fixed integer key from the inherited attribute set: each getter calls v
 * with a key cast to gCY and casts the returned object to the expected type. All state lives in
 * the base built from source.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.MailMerging;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Properties;
using ZenbeMex.Replacing;
using ZenbeMex.Saving;
using ZenbeMex.Settings;
using ZenbeMex.Shaping;
using ZenbeMex.Styles;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

namespace ZenbeMex.Fonts
{
    /// <summary>
    /// Typed accessors for attribute values stored in the base attribute set.
    /// </summary>
    internal sealed class FontAttributes : NCY
    {
        public FontAttributes(pCY source) : base(source)
        {
        }

        internal MCY GetMcyAttribute()
        {
            return (MCY) this.v((gCY) 6);
        }

        internal bool GetFirstFlag()
        {
            // Unboxing to bool means that if v yields null or a non-bool for key 7, this throws
            // instead of returning false; the same holds for key 8.
            return (bool) this.v((gCY) 7);
        }

        internal bool GetSecondFlag()
        {
            return (bool) this.v((gCY) 8);
        }

        public string t()
        {
            return (string) this.v((gCY) 9);
        }

        internal XCY GetFirstXcyAttribute()
        {
            return (XCY) this.v((gCY) 30);
        }

        internal XCY GetSecondXcyAttribute()
        {
            return (XCY) this.v((gCY) 31);
        }
    }
}
