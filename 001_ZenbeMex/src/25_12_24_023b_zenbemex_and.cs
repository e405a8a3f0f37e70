/*
 * Holds three small helpers: a handler that sets top padding on a table or cell format, a factory
 * that creates indexed HTML save items, and a text element that holds a string, two numeric values
 * and a lazily created item. The padding handler reads one value from the context and changes
 * nothing unless it converts to a double.
 */
using ZenbeMex.Tables;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using ZenbeMex.Layout;

internal sealed class TopPaddingPropertyHandler : qHa
{
    internal TopPaddingPropertyHandler() : base(iEb.i(-612476897))
    {
    }

    internal override void GGa1RIf(RGa context, ZenbeMex.Tables.Table table)
    {
        MIa value = context.q();
        double padding;
        // A failed conversion leaves the table's existing TopPadding as it was.
        if (qHa.b(value, out padding))
        {
            table.TopPadding = padding;
        }
    }

    internal override void GGa1RIh(RGa context, ZenbeMex.Tables.CellFormat cellFormat)
    {
        MIa value = context.q();
        double padding;
        // Uses the same conversion as the table overload, so a table and a cell accept identical
        // inputs.
        if (qHa.b(value, out padding))
        {
            cellFormat.TopPadding = padding;
        }
    }
}

internal sealed class HtmlItemFactory : XWa<WWa>
{
    internal HtmlItemFactory(ZenbeMex.Saving.HtmlSaveOptions saveOptions) : base(saveOptions)
    {
    }

    protected override WWa XWa1RIg(int index)
    {
        return new WWa(index);
    }
}

internal sealed class MeasuredTextElement : UYa
{
    private string text;
    private oZa cachedItem;
    /// <summary>
    /// NaN stands for a value that was never set. It lasts until SetFirstValue or SetSecondValue is
    /// called.
    /// </summary>
    private double firstValue = double.NaN;
    private double secondValue = double.NaN;

    public MeasuredTextElement(SYa owner) : base(owner)
    {
    }

    internal string GetText()
    {
        return this.text;
    }

    internal void SetText(string value)
    {
        this.text = value;
    }

    internal double GetFirstValue()
    {
        return this.firstValue;
    }

    internal void SetFirstValue(double value)
    {
        this.firstValue = value;
    }

    internal double GetSecondValue()
    {
        return this.secondValue;
    }

    internal void SetSecondValue(double value)
    {
        this.secondValue = value;
    }

    public oZa GetCachedItem()
    {
        // Created on the first call from the owner's data, then the same instance is returned on
        // every later call.
        if (this.cachedItem == null)
        {
            this.cachedItem = new oZa(this.f().b());
        }
        return this.cachedItem;
    }
}
