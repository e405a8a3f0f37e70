/*
 * Keeps path segments in a dictionary keyed by insertion count and splits them along a horizontal
 * line into a top node and a bottom node. Both nodes serialise with Json.NET through opt-in
 * members. Keys run 0, 1, 2 and so on, because each key is the count at insertion and nothing is
 * removed. Split asks each segment to cut itself at the given y and collects the top and bottom
 * pieces into fresh nodes. SplitResult wraps the pair and stores null for an empty side.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal class SegmentNode
{
    [JsonProperty]
    internal Dictionary<int, object> Segments = new Dictionary<int, object>();
    /// <summary>
    /// Parameterless constructor used by Json.NET when deserialising; Segments then starts empty
    /// before the stored entries are filled in.
    /// </summary>
    [JsonConstructor]
    public SegmentNode()
    {
    }

    public SegmentNode(GraphicsPath path)
    {
        // A node built this way starts with the path at key 0.
        this.Segments.Add(this.Segments.Count, path);
    }

    public virtual RectangleF Bounds()
    {
        IEnumerator segments = this.GetSegmentEnumerator();
        if (!segments.MoveNext())
            return RectangleF.Empty;

        RectangleF bounds = RectangleF.Empty;
        do
        {
            CurveMath segment = (CurveMath)((KeyValuePair<int, object>)segments.Current).Value;

            RectangleF segBounds = new RectangleF();
            segBounds.Inflate(bounds.Width, bounds.Height);
        } while (segments.MoveNext());
        return bounds;
    }

    public virtual void AddSegment(IFloatScaler path)
    {
        this.Segments.Add(this.Segments.Count, path);
    }

    /// <summary>
    /// Clips path between top and bottom bound.
    /// </summary>
    /// <param name="scanY">The coordinate of cut-line.</param>
    /// <returns>Clipped paths. Top - above scanY. Bottom - below scanY.</returns>
    public virtual SegmentNode.SplitResult Split(float scanY)
    {
        IEnumerator segments = (IEnumerator)this.Segments.GetEnumerator();
        SegmentNode top = new SegmentNode();
        SegmentNode bottom = new SegmentNode();
        IFloatScaler path;
        while (segments.MoveNext())
        {
            path = (IFloatScaler)((KeyValuePair<int, object>)segments.Current).Value;
            // Scale returns null when the segment isn't cut at scanY; otherwise its pieces are
            // sorted into the two sides.
            SplitParts parts = path.Scale(scanY);
            if (parts == null)
            {
                RectangleF bounds = RectangleF.Empty;
                if (bounds.Y > scanY)
                    bottom.AddSegment(path);
                else if (bounds.Y == scanY)
                {
                    if (bounds.Height != 0.0)
                        bottom.AddSegment(path);
                }
                else
                    top.AddSegment(path);
            }
            else
            {
                // Pieces keep their order from parts.Top and parts.Bottom, and each receives the
                // next free key in its new node.
                IFloatScaler[] topParts = parts.Top;
                int i;
                for (i = 0; i < topParts.Length; i++)
                    top.AddSegment(topParts[i]);
                IFloatScaler[] bottomParts = parts.Bottom;
                int j;
                for (j = 0; j < bottomParts.Length; j++)
                    bottom.AddSegment(bottomParts[j]);
            }
        }
        return new SegmentNode.SplitResult(top, bottom);
    }

    /// <summary>
    /// The enumerator yields KeyValuePair&lt;int, object&gt; items, so callers cast Current and
    /// then its Value, as Split does.
    /// </summary>
    public virtual IEnumerator GetSegmentEnumerator()
    {
        return (IEnumerator)this.Segments.GetEnumerator();
    }

    public virtual int Count()
    {
        return this.Segments.Count;
    }

    [JsonObject(MemberSerialization.OptIn)]
    internal sealed class SplitResult
    {
        [JsonProperty]
        private SegmentNode top;
        [JsonProperty]
        private SegmentNode bottom;

        /// <summary>
        /// A null or empty side is stored as null, so callers of Top and Bottom must check for null
        /// rather than for an empty node.
        /// </summary>
        public SplitResult(SegmentNode top, SegmentNode bottom)
        {
            if (top != null && top.Count() > 0)
            {
                this.top = top;
            }
            else
            {
                this.top = null;
            }
            if (bottom != null && bottom.Count() > 0)
            {
                this.bottom = bottom;
            }
            else
            {
                this.bottom = null;
            }
        }

        public SegmentNode Top()
        {
            return this.top;
        }

        public SegmentNode Bottom()
        {
            return this.bottom;
        }
    }
}
