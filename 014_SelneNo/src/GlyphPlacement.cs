/*
 * Records where a glyph sits: its bounding rectangle, a position level on the X or Y axis chosen
 * by horizontal, and a type byte whose low two bits select one of four kinds and whose bit 2 is a
 * flag. The kind values live in static fields shared by every instance, so the static Set methods
 * change how all placements classify. Only the fields marked JsonProperty are serialized, and the
 * JsonConstructor overload rebuilds an instance from them.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GlyphPlacement {
    #region Fields

    [JsonProperty]
    internal bool horizontal;
    [JsonProperty]
    internal float levelX;
    [JsonProperty]
    internal float levelY;
    [JsonProperty]
    internal System.Drawing.RectangleF bounds;
    [JsonProperty]
    internal byte glyphType;

    /// <summary>
    /// Builds a horizontal placement only; levelY is fixed at 0.
    /// </summary>
    public GlyphPlacement(float positionX, System.Drawing.RectangleF bounds, byte glyphType)
    {
        this.bounds = bounds;
        this.levelY = 0;
        this.horizontal = true;
        this.levelX = positionX;
        this.glyphType = glyphType;
    }

    /// <summary>
    /// The parameter names match the field names so Json.NET can bind each serialized value to its
    /// argument.
    /// </summary>
    [JsonConstructor]
    public GlyphPlacement(bool horizontal, float levelX, float levelY, System.Drawing.RectangleF bounds, byte glyphType)
    {
        this.bounds = bounds;
        this.levelX = levelX;
        this.levelY = levelY;
        this.glyphType = glyphType;
        this.horizontal = horizontal;
    }

    private static byte kindA = 0;
    private static byte kindB = 1;
    private static byte kindC = 2;
    private static byte kindD = 3;
    public static byte FlagBit = 4;
    #endregion
    /// <summary>
    /// Gives the distance from the far edge of the bounds to the level along the active axis:
    /// levelX 15 with X 10 and width 3 gives 2. The result is negative when the level lies inside
    /// the rectangle.
    /// </summary>
    public float GetTrailingSpace() {
        if (this.horizontal)
        {
            return this.levelX - this.bounds.X - bounds.Width;
        }
        return this.levelY - this.bounds.Y - bounds.Height;
    }

    public int GetGlyphType() {
        return this.glyphType;
    }

    /// <summary>
    /// Only bits 0 and 1 are compared, so glyphType 6 (binary 110) counts as kind C.
    /// </summary>
    public bool IsKindA() {
        return (this.glyphType & 0x03) == GetKindA();
    }

    public bool IsKindB() {
        return (this.glyphType & 0x03) == GetKindB();
    }

    public bool IsKindC() {
        return (this.glyphType & 0x03) == GetKindC();
    }

    public bool IsKindD() {
        return (this.glyphType & 0x03) == GetKindD();
    }

    /// <summary>
    /// Masks bit 2 and compares it with FlagBit, so a flagged glyph passes only while FlagBit is 4;
    /// glyphType 6 passes.
    /// </summary>
    public bool HasFlagBit() {
        return (this.glyphType & 0x04) == GetFlagBit();
    }

    public float GetLevel() {
        if (this.horizontal)
        {
            return this.levelX;
        }
        return this.levelY;
    }

    public float GetLevelX() {
        return this.levelX;
    }

    public float GetLevelY() {
        return this.levelY;
    }

    /// <summary>
    /// RectangleF is a struct, so GetBounds also returns a copy; both give equal values.
    /// </summary>
    public System.Drawing.RectangleF GetBoundsCopy() {
        return new System.Drawing.RectangleF(this.bounds.X, this.bounds.Y, this.bounds.Width, bounds.Height);
    }

    public float GetPrimaryOrigin() {
        if (this.horizontal)
        {
            return this.bounds.X;
        }
        return this.bounds.Y;
    }

    public System.Drawing.RectangleF GetBounds() {
        return this.bounds;
    }

    public static byte GetKindA() {
        return kindA;
    }

    public static void SetKindA(byte value) {
        kindA = value;
    }

    public static byte GetKindB() {
        return kindB;
    }

    public static void SetKindB(byte value) {
        kindB = value;
    }

    public static byte GetKindC() {
        return kindC;
    }

    public static void SetKindC(byte value) {
        kindC = value;
    }

    public static byte GetKindD() {
        return kindD;
    }

    public static void SetKindD(byte value) {
        kindD = value;
    }

    public static byte GetFlagBit() {
        return FlagBit;
    }

    public static void SetFlagBit(byte value) {
        FlagBit = value;
    }
}
