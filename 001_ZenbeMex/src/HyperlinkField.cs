/*
 * Holds the parts of a hyperlink field (address, sub-address, screen tip, target, arguments and a
 * new-window flag) and converts between them and field code text. ParseFieldCode reads the parts
 * from text through a BookmarkCollection2, FromField copies them from an existing FieldHyperlink,
 * and ToFieldCode writes them back with a switch only for non-empty values. Every string setter
 * turns null into an empty string, so the getters never return null.
 */
using System.Text;
using ZenbeMex.Fields;

internal sealed class HyperlinkField
{
    internal HyperlinkField()
    {
    }
    internal HyperlinkField(string url, string subAddress, string screenTip, string target, string arguments, bool openInNewWindow)
    {
        // One substring of the address is replaced by another before it is stored; the other
        // values are stored as given, with null becoming empty.
        SetAddress(url.Replace(StringTable.cgza(1247037905), StringTable.cgza(1247237053)));
        SetSubAddress(subAddress);
        SetScreenTip(screenTip);
        SetTarget(target);
        SetArguments(arguments);
        SetOpenInNewWindow(openInNewWindow);
    }
    internal static HyperlinkField ParseFieldCode(string v)
    {
        HyperlinkField hi = new HyperlinkField();
        BookmarkCollection2 tp = new BookmarkCollection2(v, new FieldHyperlink());
        hi.SetAddress(tp.bmax(0, true, true));
        hi.SetSubAddress(tp.bmax(StringTable.cgza(1247240110), true));
        // When the switch tested here is present, the target first gets a fixed value. A non-empty
        // target read just below replaces it, so the explicitly given target wins.
        if (tp.bmbb(StringTable.cgza(1247189130)))
        {
            hi.SetTarget(StringTable.cgza(1247209062));
        }
        hi.SetScreenTip(tp.bmax(StringTable.cgza(1247237035), true));
        string targetSwitch = tp.bmax(StringTable.cgza(1247189139), true);
        if (!string.IsNullOrEmpty(targetSwitch))
        {
            hi.SetTarget(targetSwitch);
        }
        hi.SetArguments(tp.bmax(StringTable.cgza(1247105432), true));
        hi.SetOpenInNewWindow(tp.bmbb(StringTable.cgza(1247239786)));
        return hi;
    }
    internal static HyperlinkField FromField(FieldBoundary boundary)
    {
        FieldHyperlink hyperlink = (FieldHyperlink)boundary.apkf();
        HyperlinkField hi = new HyperlinkField();
        hi.SetAddress(hyperlink.Address);
        hi.SetSubAddress(hyperlink.SubAddress);
        // Same order as ParseFieldCode: the fixed target for OpenInNewWindow is set first, and a
        // non-empty Target then overrides it.
        if (hyperlink.OpenInNewWindow)
        {
            hi.SetTarget(StringTable.cgza(1247209062));
        }
        hi.SetScreenTip(hyperlink.ScreenTip);
        if (!string.IsNullOrEmpty(hyperlink.Target))
        {
            hi.SetTarget(hyperlink.Target);
        }
        hi.SetArguments(hyperlink.ffkb());
        hi.SetOpenInNewWindow(hyperlink.ffka());
        return hi;
    }
    internal string ToFieldCode()
    {
        StringBuilder tx = new StringBuilder(StringTable.cgza(1247237026));
        // An empty address is left out entirely rather than written as an empty value.
        if (!string.IsNullOrEmpty(GetAddress()))
        {
            tx.AppendFormat(StringTable.cgza(1247209682), CharacterScripts.aweh(GetAddress()));
        }
        AppendSwitch(tx, StringTable.cgza(1247240110), GetSubAddress());
        AppendSwitch(tx, StringTable.cgza(1247237035), GetScreenTip());
        AppendSwitch(tx, StringTable.cgza(1247189139), GetTarget());
        AppendSwitch(tx, StringTable.cgza(1247105432), GetArguments());
        if (IsOpenInNewWindow())
        {
            tx.AppendFormat(StringTable.cgza(1247240075), StringTable.cgza(1247239786));
        }
        return tx.ToString();
    }
    private static void AppendSwitch(StringBuilder c, string name, string value)
    {
        // Null or empty values add nothing, so the output never holds a switch with no value.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        c.AppendFormat(StringTable.cgza(1247086899), name, ValueEscaper.byrz(value, true));
    }
    internal void Normalize()
    {
        if (string.IsNullOrEmpty(GetAddress()))
        {
            return;
        }
        // Only an address that contains '#' is split.
        if (GetAddress().IndexOf('#') == -1)
        {
            return;
        }
        // The sub-address must be taken before the address is overwritten, since both values are
        // derived from the current address.
        SetSubAddress(UrlHelper.dnhy(GetAddress()));
        SetAddress(UrlHelper.dnhx(GetAddress()));
    }
    [ZenbeMex.XAttr.xyy]
    internal string GetAddress()
    {
        return address;
    }
    internal void SetAddress(string value)
    {
        // Null is stored as empty, so later IsNullOrEmpty checks and string calls never meet null.
        address = value == null ? string.Empty : value;
    }
    [ZenbeMex.XAttr.xyy]
    internal string GetSubAddress()
    {
        return subAddress;
    }
    internal void SetSubAddress(string value)
    {
        subAddress = value == null ? string.Empty : value;
    }
    [ZenbeMex.XAttr.xyy]
    internal string GetScreenTip()
    {
        return screenTip;
    }
    internal void SetScreenTip(string value)
    {
        screenTip = value == null ? string.Empty : value;
    }
    [ZenbeMex.XAttr.xyy]
    internal string GetTarget()
    {
        return target;
    }
    internal void SetTarget(string value)
    {
        target = value == null ? string.Empty : value;
    }
    internal HyperlinkKey GetTargetKey()
    {
        // The key combines only the address and sub-address; the screen tip, target and arguments
        // do not affect it.
        return new HyperlinkKey(GetAddress(), GetSubAddress());
    }
    [ZenbeMex.XAttr.xyy]
    internal string GetArguments()
    {
        return arguments;
    }
    internal void SetArguments(string value)
    {
        arguments = value == null ? string.Empty : value;
    }
    internal bool IsOpenInNewWindow()
    {
        return openInNewWindow;
    }
    internal void SetOpenInNewWindow(bool value)
    {
        openInNewWindow = value;
    }
    private bool openInNewWindow;
    private string address = string.Empty;
    private string subAddress = string.Empty;
    private string screenTip = string.Empty;
    private string target = string.Empty;
    private string arguments = string.Empty;
}
