/*
 * Holds a ShapeList of NodeBase2 items. The constructors only pass their arguments to the base,
 * and the factories return the shared Empty instance for empty input. Both GetSegment overloads
 * handle kind 1 themselves and return a TaggedStreamEncoder over the bytes that
 * BinaryWriter2.WriteInt produces from the kind and cbae. Every other kind goes to the base.
 */
namespace ZenbeMex.Internal
{
    using System.Collections.Generic;
    using System.Diagnostics;

    internal sealed class FugSequence : ShapeList
    {
        public FugSequence()
        {
        }

        public FugSequence(NodeBase2 item) : base(item)
        {
        }

        public FugSequence(params NodeBase2[] items) : base(items)
        {
        }

        public FugSequence(ItemList5 source) : base(source)
        {
        }

        public FugSequence(IReadOnlyCollection<NodeBase2> collection) : base(collection)
        {
        }

        internal FugSequence(bool flag, NodeBase2[] items) : base(flag, items)
        {
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly FugSequence Empty = new FugSequence();

        public static FugSequence FromCollection(IReadOnlyCollection<NodeBase2> collection)
        {
            // Only Count is read, so a null collection throws NullReferenceException here.
            if (collection.Count >= 1)
            {
                return new FugSequence(collection);
            }
            return Empty;
        }

        /// <summary>
        /// Always allocates a new sequence, even when other factories would share Empty.
        /// </summary>
        public static FugSequence FromItem(NodeBase2 item)
        {
            return new FugSequence(item);
        }

        public static FugSequence FromSource(ItemList5 source)
        {
            if (source.Count >= 1)
            {
                return new FugSequence(source);
            }
            return Empty;
        }

        internal override IFrameSink GetSegment(int kind)
        {
            if (1 != kind)
            {
                return base.GetSegment(kind);
            }
            // The one-argument form always covers start 0 with length 17.
            return new TaggedStreamEncoder(0, 17, BinaryWriter2.WriteInt(kind, cbae));
        }

        internal override IFrameSink GetSegment(int kind, int start, int length)
        {
            if (1 != kind)
            {
                return base.GetSegment(kind, start, length);
            }
            // The caller's range is used as given, with no bounds check here.
            return new TaggedStreamEncoder(start, length, BinaryWriter2.WriteInt(kind, cbae));
        }
    }
}
