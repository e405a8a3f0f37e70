/*
 * Describes one property to the PropertyBase machinery: a name read from StringTable,
 * CssProperty2.TextHeight as its TextAlignment, never hidden, and CssValues.CssValueSet.Auto as
 * the default value. Map returns a table that links four StringTable strings to
 * CssValues.CssValueSet members.
 */
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Security;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using System.Text;
using System.Drawing.Text;

internal sealed class FilterDefinition : PropertyBase
{
    /// <summary>
    /// Filled once by the static constructor and returned as is by Map, so every instance shares
    /// this one table and a change made through Map is seen by all of them.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> _priorities;

    static FilterDefinition()
    {
        _priorities = new NamedDictionary<ValueCodeBase>();
        _priorities.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        _priorities.Set(StringTable.GetString(1522938718), CssValues.CssValueSet.FontSize);
        _priorities.Set(StringTable.GetString(1522938702), CssValues.CssValueSet.TextSize);
        _priorities.Set(StringTable.GetString(1522938686), CssValues.CssValueSet.MaxSize);
    }

    public override string Name
    {
        get
        {
            return StringTable.GetString(1522945438);
        }
    }

    public override CssProperty2 TextAlignment
    {
        get
        {
            return CssProperty2.TextHeight;
        }
    }

    public override bool IsHidden
    {
        get
        {
            return false;
        }
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Auto;
    }

    public override NamedDictionary<ValueCodeBase> Map()
    {
        return _priorities;
    }
}
