/*
 * A pattern node that collects the text found by its single AsciiTextWriter child into a
 * ResourceHolder2 entry collection. The constructor registers one secondary and three primary
 * ASCII byte patterns and attaches the child with this node as its parent. ResetState replaces the
 * collection with an empty one. Handle turns each AsciiTextWriter value into a ValueHolder3 with
 * source 0 and appends it. Handle relies on a collection set earlier by ResetState or
 * SetEntryCollection.
 */
namespace SelneNo
{
    internal sealed class ChildCollectingNode : ExceptionWrappingBase
    {
        private ResourceHolder2 entryCollection;

        public ChildCollectingNode(CodecOptions options, ExceptionWrappingBase parent)
            : base(options, parent)
        {
            secondaryPatterns = new byte[][] { System.Text.Encoding.ASCII.GetBytes("Num") };
primaryPatterns = new byte[][] 
				                                            { 
					                                            System.Text.Encoding.ASCII.GetBytes("Source"), 
					                                            System.Text.Encoding.ASCII.GetBytes("Destination"), 
					                                            System.Text.Encoding.ASCII.GetBytes("Mask") 
				                                            }
																							  
			;
			SetChildren(new BytePatternNode[] { new AsciiTextWriter(options, this) });
        }

        public ResourceHolder2 GetEntryCollection()
        {
            return this.entryCollection;
        }

        public void SetEntryCollection(ResourceHolder2 value)
        {
            this.entryCollection = value;
        }

        public override void ResetState()
        {
            // A fresh collection is created before the base reset, so entries from a previous run
            // are not carried over.
            this.entryCollection = new ResourceHolder2();
            base.ResetState();
        }

        protected override void AdvanceCounter(int count)
        {
            base.AdvanceCounter(count);
        }

        public override void Handle(object value)
        {
            // Values of other types skip the collecting step. A writer's text is recorded first,
            // and then every value is still passed to the base Handle.
            AsciiTextWriter writer = value as AsciiTextWriter;
            if (writer != null)
            {
                ValueHolder3 holder = new ValueHolder3();
                holder.SetPayload(writer.GetText());
                holder.SetSource(0);
                this.GetEntryCollection().GetResource().Add(holder);
            }

            base.Handle(value);
        }
    }
}
