/*
 * Models a composite curve as an ordered list of segment items plus a self-intersect flag.
 * GetInnerItems exposes the segments as child items. EnumerateMappedItems writes them after the
 * base items as one list of references, in the same order.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Step CompositeCurve class.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class StepCompositeCurve : StepBoundedCurve
    {
        /// <summary>
        /// Set by the full constructor; it stays false when the parameterless constructor is used.
        /// </summary>
        private bool selfIntersect;
        /// <summary>
        /// List order matters: segments are reported and written in this order.
        /// </summary>
        private List<StepRepresentationItem> segments = new List<StepRepresentationItem>();

        /// <summary>
        /// init StepCompositeCurve item
        /// </summary>
        public StepCompositeCurve() : base(string.Empty)
        {
        }

        /// <summary>
        /// init StepCompositeCurve item
        /// </summary>
        /// <param name="name">item name</param>
        /// <param name="segments">segments list</param>
        /// <param name="selfIntersect">self intersect flag</param>
        public StepCompositeCurve(string name, List<StepRepresentationItem> segments, bool selfIntersect) : base(name)
        {
            this.Segments = segments;
            this.SelfIntersect = selfIntersect;
        }

        /// <summary>
        /// Gets value of item type
        /// </summary>
        public override StepItemType ItemType
        {
            get { return StepItemType.CompositeCurve; }
        }

        /// <summary>
        /// Segments list for current item
        /// </summary>
        public List<StepRepresentationItem> Segments
        {
            get { return segments; }
            set { segments = value; }
        }

        /// <summary>
        /// SelfIntersect
        /// </summary>
        public bool SelfIntersect
        {
            get { return selfIntersect; }
            set { selfIntersect = value; }
        }

        /// <summary>
        /// Each segment is yielded in list order; an empty Segments list yields no children.
        /// </summary>
        internal override IEnumerable<StepRepresentationItem> GetInnerItems()
        {
            foreach (var curveSegment in this.Segments)
            {
                yield return curveSegment;
            }
        }

        internal override IEnumerable<EqualityHelper> EnumerateMappedItems(StepWriter writer)
        {
            foreach (var item in base.EnumerateMappedItems(writer))
            {
                yield return item;
            }

            // Every segment is replaced by a writer reference, so three segments give a
            // three-element list. ToArray resolves all references before the list is yielded.
            var curveSegments = this.Segments.Select(curveSegment => writer.ResolveReference(curveSegment)).ToArray();

            yield return new Node3(curveSegments);
        }
    }
}
