/*
 * Collects the states of child parsers into a StateHolder3 model and tracks the highest revision
 * seen. The children are a TextElement at index 0 and a ByteTokenParser at index 1, and Handle
 * depends on that order. ResetState or SetItems must run before Handle, because _items starts as
 * null.
 */
using System.Text;

/// <summary>
/// Collects parsed items into a list.
/// </summary>
internal sealed class ItemListWriter : ExceptionWrappingBase
{
    private StateHolder3 _items;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ItemListWriter" /> class.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="parent">The parent.</param>
    public ItemListWriter(CodecOptions options, ExceptionWrappingBase parent) 
        : base(options, parent)
    {
        this.SetComplete(true);
        // Fills the inherited pattern sets: one secondary and six primary, each the ASCII bytes of
        // a string-table entry.
        this.secondaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522878711)) };
        this.primaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.GetString(1522878715)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522878701)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522882995)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522882981)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522883015)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522883017))
        };
        this.SetChildren(new BytePatternNode[] { new TextElement(options, this), new ByteTokenParser(options, this) });
    }

    /// <summary>
    /// Gets the collected items.
    /// </summary>
    public StateHolder3 GetItems()
    {
        return this._items;
    }

    /// <summary>
    /// Sets the collected items.
    /// </summary>
    public void SetItems(StateHolder3 value)
    {
        this._items = value;
    }

    /// <summary>
    /// Resets this object state.
    /// </summary>
    public override void ResetState()
    {
        // A new holder is created before the base reset, so items collected earlier are dropped.
        this._items = new StateHolder3();
        base.ResetState();
    }

    protected override void AdvanceCounter(int value)
    {
        base.AdvanceCounter(value);
    }

    public override void Handle(object item)
    {
        // Once a ByteTokenParser has been handled, the TextElement child is disabled.
        ByteTokenParser parser = item as ByteTokenParser;
        if (parser != null)
        {
            ((TextElement)this.GetChildren()[0]).SetEnabled(false);
            this._items.GetModel().Add(parser.GetState());
            // Revision keeps the maximum. Current 3 and item 5 give 5; current 7 and item 5 keep
            // 7.
            this._items.SetRevision(this._items.GetRevision() >= parser.GetState().ahgc() ? this._items.GetRevision() : parser.GetState().ahgc());
        }
        else
        {
            TextElement text = item as TextElement;
            if (text != null)
            {
                this._items.GetModel().Add(text.cucd());
                this._items.SetRevision(this._items.GetRevision() >= text.cucd().ahgc() ? this._items.GetRevision() : text.cucd().ahgc());
            }
        }

        // The base handler runs only after the item has been recorded.
        base.Handle(item);
    }
}
