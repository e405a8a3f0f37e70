/*
 * Caches glyph outlines by character, together with a level and a stack of pending items, all
 * serialized with Json.NET through opt-in members only. Each GlyphPath holds a GraphicsPath, the
 * path's bounds taken at construction and a separate geometry rectangle. The path itself is
 * serialized through SerializablePathData and rebuilt when it is read back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GlyphTable4
{
    [JsonProperty]
    internal int Level;

    [JsonProperty]
    internal Stack Pending = new Stack();

    [JsonProperty]
    internal Dictionary<char, object> Glyphs = new Dictionary<char, object>();

    public GlyphTable4()
    {
        // This replaces the dictionary created by the field initializer; the capacity constructor
        // presizes it instead.
        Glyphs = new Dictionary<char, object>();
    }

    public GlyphTable4(int capacity)
    {
        Glyphs = new Dictionary<char, object>(capacity);
    }

    public int GetLevel() => Level;

    public GlyphPath Lookup(char key)
    {
        // A missing character returns null instead of throwing.
        if (!Glyphs.ContainsKey(key))
        {
            return null;
        }
        return (GlyphPath)Glyphs[key];
    }

    public GlyphPath Insert(char key, GlyphPath glyph)
    {
        // Any glyph already stored for the key is overwritten, and the method returns null in
        // every case.
        Glyphs[key] = glyph;
        return null;
    }

    public void Clear()
    {
        // The collections are replaced rather than emptied, so references taken earlier keep their
        // old contents.
        Glyphs = new Dictionary<char, object>();
        Level = 0;
        Pending = new Stack();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public sealed class GlyphPath
    {
        [JsonProperty]
        internal RectangleF geometrySpace;
        [JsonProperty]
        internal RectangleF outlineBounds;
        internal GraphicsPath OutlinePath;

        /// <summary>
        ///     Initializes a new instance of the <see cref="GlyphPath" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="boundRect">The bound rect.</param>
        public GlyphPath(GraphicsPath path, RectangleF boundRect)
        {
            OutlinePath = path;
            // The bounds are captured once, so later edits to the path do not update them.
            outlineBounds = path.GetBounds();
            geometrySpace = boundRect;
        }

        [JsonProperty]
        private SerializablePathData SerializablePath
        {
            get => new SerializablePathData(OutlinePath);
            set => OutlinePath = value.GetGraphicsPath();
        }

        public GraphicsPath GetPath() => OutlinePath;

        public RectangleF GetGeometrySpace() => geometrySpace;

        public RectangleF GetOutlineBounds() => outlineBounds;
    }
}
