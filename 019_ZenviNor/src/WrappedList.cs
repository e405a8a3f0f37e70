    /// <summary>
    /// Adapts a BilinearPatch to the NodeBase2 interface. IsValid, GetLength, GetWidth and
    /// __n1c5eb72bebea98868d3137c4 return fixed values (false, 9, 3 and 4). The remaining members
    /// forward to Source or to the argument, passing Source. Source is a public mutable field,
    /// which Blend reassigns on another WrappedList.
    /// </summary>
    internal sealed class WrappedList : NodeBase2
    {
        public BilinearPatch Source;

        public WrappedList(BilinearPatch patch)
        {
            Source = patch;
        }

        public override DoublePoint2 this[int index]
        {
            get
            {
                return Source.eyyr()[index];
            }

            set
            {
                Source.eyyr()[index] = value;
            }
        }

        public override bool IsEmpty()
        {
            return Source.eyzk();
        }

        public override bool IsLeaf()
        {
            return Source.eyzp();
        }

        public override Vector2D Interpolate(double t)
        {
            return Source.eyzl(t);
        }

        public override bool Contains(Curve3 curve, ref bool touches)
        {
            return curve.awcz(Source, ref touches);
        }

        public override bool Contains(BilinearPatch patch, ref bool touches)
        {
            return patch.eyzm(Source, ref touches);
        }

        /// <summary>
        /// Double dispatch: the other node becomes the receiver and is asked about this patch
        /// through its own BilinearPatch overload, with the same touches reference.
        /// </summary>
        public override bool Contains(NodeBase2 node, ref bool touches)
        {
            return node.Contains(Source, ref touches);
        }

        public override int Compare(IntersectionList intersections, LineSegment2 segment)
        {
            return intersections.djyf(Source, segment);
        }

        public override bool IsValid()
        {
            return false;
        }

        /// <summary>
        /// Returns a new wrapper around new BilinearPatch(Source) instead of sharing this
        /// instance's Source.
        /// </summary>
        public override NodeBase2 __n15919db0c1b79240dec74283()
        {
            return new WrappedList(new BilinearPatch(Source));
        }

        public override int GetLength()
        {
            return 9;
        }

        public override void __nf95abed0c406dbbce8139f6e(int index, DoublePoint2[] points)
        {
            Source.eyzo(index, points);
        }

        public override int __n1c5eb72bebea98868d3137c4()
        {
            return 4;
        }

        public override int GetWidth()
        {
            return 3;
        }

        public override DoublePoint2 Sample(double t)
        {
            return Source.eyzg(t);
        }

        public override void Apply(BoundingBox5 box)
        {
            box.AddCurve(Source);
        }

        /// <summary>
        /// Writes to target, not to this wrapper. Target must be a WrappedList, or the cast throws
        /// InvalidCastException. Its Source is replaced by Source.eyzq(start, end), while this
        /// wrapper's Source is left as it was.
        /// </summary>
        public override void Blend(double start, double end, NodeBase2 target)
        {
            ((WrappedList)target).Source = Source.eyzq(start, end);
        }
    }
