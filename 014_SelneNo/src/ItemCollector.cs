/*
 * A byte-pattern node that gathers the state of each ChunkCollector it handles into a
 * ResourceHolder2. The constructor marks it complete and sets one primary and three secondary
 * ASCII patterns. It also sets a single ChunkCollector child that receives the options and flag.
 * ResetState installs a fresh collection, and Handle appends to it before passing every item to
 * the base.
 */
using System.Text;
using SelneNo;
internal sealed class ItemCollector : ExceptionWrappingBase {
    private ResourceHolder2 collection;
    public ItemCollector(CodecOptions options, ExceptionWrappingBase parent) : this(options, parent, false) {
    }
    public ItemCollector(CodecOptions options, ExceptionWrappingBase parent, bool flag) : base(options, parent) {
        SetComplete(true);
        secondaryPatterns = new byte[][]{
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879291)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879274)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879233))
        };
        primaryPatterns = new byte[][]{
            Encoding.ASCII.GetBytes(StringTable.GetString(1522940271))
        };
        SetChildren(new BytePatternNode[]{
            new ChunkCollector(options, this, flag, false)
        });
    }
    public ResourceHolder2 GetCollection() {
        return collection;
    }
    public void SetCollection(ResourceHolder2 value) {
        collection = value;
    }
    public override void ResetState() {
        collection = new ResourceHolder2();
        base.ResetState();
    }
    protected override void AdvanceCounter(int count) {
        base.AdvanceCounter(count);
    }
    /// <summary>
    /// The collection must already be set by ResetState or SetCollection; otherwise a
    /// ChunkCollector item throws NullReferenceException. Items of any other type skip the add.
    /// </summary>
    public override void Handle(object item) {
        ChunkCollector collector;
        if ((collector = item as ChunkCollector) != null) {
            collection.GetResource().Add(collector.GetState());
        }
        base.Handle(item);
    }
}
