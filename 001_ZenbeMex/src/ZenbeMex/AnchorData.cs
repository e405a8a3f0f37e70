/*
 * Holds a list of TextItem segments on top of the lsu base and reads and writes it in a keyed text
 * form. Parse collects segments and a kind string from a JsonReader, stops at the first name it
 * does not know, and builds a PropertyNode or a TextRun2 from the segments. ToString writes the
 * segments and bcpn() under the same two lookup keys that Parse reads.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal abstract class AnchorData : lsu
    {
        /// <summary>
        /// Can become null through SetSegments(null). AddSegment recreates the list in that case.
        /// </summary>
        private System.Collections.Generic.List<TextItem> _segments;

        internal abstract AnchorData Copy();

        protected AnchorData(string d)
           : base(d)
        {
            this.SetSegments(new System.Collections.Generic.List<TextItem>());
            this.GetSegments().Add(new TextItem(d));
        }

        /// <summary>
        /// Stores the caller's list reference, so later changes to that list show up in this
        /// object. The base gets an empty string.
        /// </summary>
        protected AnchorData(System.Collections.Generic.List<TextItem> d)
           : base(string.Empty)
        {
            this.SetSegments(d);
        }

        /// <summary>
        /// Builds a new TextItem from each segment of d, so the two objects do not share a list.
        /// The base receives an empty string, not d's base value.
        /// </summary>
        internal AnchorData(AnchorData d)
           : base(string.Empty)
        {
            this.SetSegments(new System.Collections.Generic.List<TextItem>());

            foreach (TextItem x in d.GetSegments())
            {
                this.GetSegments().Add(new TextItem(x));
            }
        }

        internal void AddSegment(string d)
        {
            if (this.GetSegments() == null)
            {
                this.SetSegments(new System.Collections.Generic.List<TextItem>());
            }

            this.GetSegments().Add(new TextItem(d));
        }

        /// <summary>
        /// Reads name/value pairs until ReadString returns null. A segment-list name reads items
        /// through TextItem.eddy until eddz() reports the end. A kind name replaces the default
        /// kind. If no kind name appears, the result is a PropertyNode.
        /// </summary>
        internal static AnchorData Parse(JsonReader d)
        {
            string kind = StringTable2.Lookup(-2076739521);
            System.Collections.Generic.List<TextItem> segments = new System.Collections.Generic.List<TextItem>();
            for (string name = d.ReadString(); name != null; name = d.ReadString())
            {
                if (name == StringTable2.Lookup(-2076743439))
                {
                    for (TextItem item = TextItem.eddy(d); !item.eddz(); item = TextItem.eddy(d))
                    {
                        segments.Add(item);
                    }
                }
                else if (name == StringTable2.Lookup(-2076739180))
                {
                    kind = d.ReadStringField();
                }
                else
                {
                    // Puts the unknown name back so the caller can read it. The object is only
                    // built at this point.
                    d.Rewind();

                    if (kind == StringTable2.Lookup(-2076739521))
                    {
                        return new PropertyNode(segments);
                    }
                    else
                    {
                        return new TextRun2(segments);
                    }
                }
            }

            // Reached when the input runs out before any unknown name, so segments read up to then
            // are discarded.
            return null;
        }

        public override string ToString()
        {
            TextDumpWriter d = new TextDumpWriter();
            d.AppendRaw(StringTable2.Lookup(-2076738051));
            d.AppendList<TextItem>(StringTable2.Lookup(-2076743439), this.GetSegments());
            d.AppendRaw(StringTable2.Lookup(-2076743335));
            d.AppendStringField(StringTable2.Lookup(-2076739180), this.bcpn());
            d.AppendRaw(StringTable2.Lookup(-2076738540));
            return d.ToString();
        }

        internal System.Collections.Generic.List<TextItem> GetSegments()
        {
            return this._segments;
        }

        internal void SetSegments(System.Collections.Generic.List<TextItem> d)
        {
            this._segments = d;
        }
    }
}
