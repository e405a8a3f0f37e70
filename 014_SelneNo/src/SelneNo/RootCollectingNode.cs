/*
 * The top pattern node: it has no parent, no patterns of its own and one ChunkCollector child. It
 * gathers the state of every ChunkCollector value it handles into an ElementList2. ResetState
 * starts a new empty list before the base reset runs. Handle appends the collector's state and
 * then passes every value on to the base.
 */
namespace SelneNo
{
    internal sealed class RootCollectingNode : ExceptionWrappingBase
    {
        private ElementList2 childList;

        public RootCollectingNode(CodecOptions options)
            : base(options, null)
        {
            BytePatternNode[] children = new ExceptionWrappingBase[] { new ChunkCollector(options, this, true, true) };
			SetChildren(children);
            // Both pattern sets are empty arrays, so this node matches nothing itself and works
            // only through its child.
            secondaryPatterns = new byte[0][];
            primaryPatterns = new byte[0][];
        }

        public ElementList2 GetChildList()
        {
            return this.childList;
        }

        public void SetChildList(ElementList2 value)
        {
            this.childList = value;
        }

        public override void ResetState()
        {
            this.SetChildList(new ElementList2());
            base.ResetState();
        }

        public override void Handle(object value)
        {
            ChunkCollector collector = value as ChunkCollector;
            if (collector != null)
            {
                // The list comes from ResetState or SetChildList; Handle adds to whatever list is
                // current.
                this.GetChildList().Add(collector.GetState());
            }

            base.Handle(value);
        }

        protected override void AdvanceCounter(int count)
        {
            base.AdvanceCounter(count);
        }
    }
}
