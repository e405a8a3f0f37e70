/*
 * Writes one XML report part to Output() as UTF-8 bytes. BeforeWrite builds nested Info elements
 * with FormatField and FormatValue, filling them from the theme set values and from host info. It
 * places them under a JsReport root after an XML declaration. Sections whose values fail the
 * validity check drop out. The exception list is added only in diagnostic mode, meaning the host's
 * azhc equals czr.Diagnostic. The same mode also decides which formatter SelectFormatter returns,
 * and WriteContent adds two string header entries for the part.
 */
using System;
using System.Text;

using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class HtmlExporter : BinaryBlockWriter {
    public HtmlExporter(ElementContext ex) : base(ex) {
    }

    /// <summary>
    /// Returns an empty string when the value is not valid, so empty elements are left out of the
    /// report. The format text is inserted unescaped, and its closing quote is added here.
    /// </summary>
    internal static string FormatField(string name, string format, string value) {
        // When the value fails the validity check, the whole element, tags included, becomes empty
        // text, so nesting an invalid value removes its parent entry.
        if (!StringHelper.IsValid(value))
            return String.Empty;

        // Neither name nor value is escaped here, so callers escape leaf values first. Example:
        // ("A", "", "x") gives <A>x</A>, while ("Info", "Date", "<B>1</B>") gives <Info
        // format="Date">, a newline, <B>1</B>, a newline, then </Info>, because newlines are added
        // only when the value starts with < or ends with >.
        return "<" + name + (format == String.Empty ? String.Empty : " format=\"" + format + "\"") + ">" + (value.StartsWith("<", StringComparison.Ordinal) ? "\n" : String.Empty) + value + (value.EndsWith(">", StringComparison.Ordinal) ? "\n" : String.Empty) + "</" + name + ">";
    }

    internal static string FormatValue(string name, string value) {
        // An empty format is what suppresses the format attribute in FormatField.
        return FormatField(name, String.Empty, value);
    }

    internal static string FormatDate(string name, DateTime value) {
        // Local-kind dates go through dxgm and all other kinds through dxgn; the text is produced
        // before the MinValue check.
        string tmp = value.Kind == DateTimeKind.Local ? NumberFormatter3.dxgm(value) : NumberFormatter3.dxgn(value);
        // DateTime.MinValue yields no element at all.
        if (value == DateTime.MinValue)
            return String.Empty;
        return FormatField(name, String.Empty, tmp);
    }

    private static string Escape(string value) {
        if (!StringHelper.IsValid(value))
            return value;

        // The ampersand is replaced first so the entities produced by the later replacements are
        // not escaped a second time; quotes are left as they are, and invalid values are returned
        // unchanged so the enclosing FormatValue drops them.
        return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    }

    protected override void BeforeWrite() {
        string xmlHeader = string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><!-- {0} -->", Encoding.UTF8.GetString(new byte[] { 0xEF, 0xBB, 0xBF }));

        SaveArgs version = GetSource().GetThemeSet();
        // The format attribute is what tells the Info sections apart inside the Result element.
        string infoTag = FormatField("Info", "Aspose",
             FormatValue("FileName", Escape(version.cofi())) +
             FormatValue("Version", Escape(version.cofj())) +
             FormatValue("Feature", Escape(version.cofb())));

        // Element names taken from StringTable2 are inserted as looked up, without escaping; only
        // the host values are escaped.
        string infoSystem = FormatField("Info", "System",
            FormatValue("JavaVersion", StringTable2.Lookup(-2076874823)) +
            FormatValue("Platform", FormatValue(StringTable2.Lookup(-2076957960), FormatField("Name", StringTable2.Lookup(-2076957979), Escape(version.coey())))) +
            FormatValue("OperationSystem", FormatValue(StringTable2.Lookup(-2076957438), FormatValue("Name", Escape(version.coez())))) +
            FormatValue(StringTable2.Lookup(-2076935957), FormatValue(StringTable2.Lookup(-2076957960), FormatField("Name", StringTable2.Lookup(-2076957979), Escape(version.cofa())))));

        string infoDate = FormatField("Info", "Date",
            FormatValue("ShortDate", Escape(version.cofc())) +
            FormatValue("GMTDate", Escape(version.coex())));

        // The environment section appears only when cgly is true, and its cgmu value is inserted
        // without escaping.
        string infoEnv = GetSource().GetHostInfo().cgly() ?
            FormatField("Info", "EnvironmentInfo",
                FormatValue("AssemblyInfo", GetSource().GetHostInfo().cgmu()) + GetClassPathInfo() + GetJvmInfo()) : String.Empty;

        string infoAppEnv = GetSource().GetHostInfo().cgmb() ?
            FormatField("Info", "AppEnvironmentInfo",
                FormatValue("AppInfo", GetSource().GetHostInfo().cgmx()) + GetExtraInfo()) : String.Empty;

        // Empty unless diagnostic mode is on and at least one exception is recorded.
        string infoHealth = FormatExceptions(version);

        // All sections are concatenated into a single Result element; empty sections add nothing.
        string info = FormatField("Info", "Result",
            infoTag + infoSystem + infoDate + infoEnv + infoAppEnv + infoHealth);

        string xmlBody = xmlHeader +
                   "<JsReport version=\"1.0\">\n" + info + "\n</JsReport>" +
            "<!--FORMAT=[]-->";

        // The whole report is encoded once and written in a single call.
        var bytes = Encoding.UTF8.GetBytes(xmlBody);
        Output().Write(bytes, 0, bytes.Length);
    }

    private string GetClassPathInfo() {
        // ClassPath is emitted only when the host value passes the validity check; the value is
        // inserted without escaping.
        if (!StringHelper.IsValid(GetSource().GetHostInfo().cgmv()))
            return String.Empty;

        return FormatValue("ClassPath", GetSource().GetHostInfo().cgmv());
    }

    private string GetJvmInfo() {
        if (!StringHelper.IsValid(GetSource().GetHostInfo().cgmw()))
            return String.Empty;

        return FormatValue("Jvm", GetSource().GetHostInfo().cgmw());
    }

    private string GetExtraInfo() {
        if (!StringHelper.IsValid(GetSource().GetHostInfo().cgmy()))
            return String.Empty;

        return FormatValue("ExtraInfo", GetSource().GetHostInfo().cgmy());
    }

    private string FormatExceptions(SaveArgs version) {
        if (!IsDiagnosticMode())
            return String.Empty;

        // An empty collection produces no Exceptions wrapper at all, not an empty one.
        if (version.cofl().Count == 0)
            return String.Empty;

        StringBuilder bld = new StringBuilder();

        int exceptionCounter = 1;
        foreach (var item in version.cofl()) {
            // Example: two entries produce Exception1 and Exception2, each holding an Info element
            // with Type taken from the key and Message taken from the value's ToString, both
            // escaped.
            bld.Append(FormatValue("Exception" + exceptionCounter.ToString(), FormatValue("Info", FormatValue("Type", Escape(item.Key)) + FormatValue("Message", Escape(item.Value.ToString())))));
            exceptionCounter++;
        }

        return FormatField("Info", "Exceptions", bld.ToString());
    }

    internal override void WriteContent(IBinaryWriter builder) {
        builder.WriteStringEntry("Content-Transfer-Encoding", "8bit");
        builder.WriteStringEntry("Content-ID", "<header.part>");
    }

    internal override Compressor SelectFormatter() {
        // The plain compressor is used outside diagnostic mode, or whenever cgmc is true; only
        // diagnostic mode with cgmc false falls back to the base selection.
        if (!IsDiagnosticMode() || GetSource().GetHostInfo().cgmc())
            return new PlainCompressor();

        return base.SelectFormatter();
    }

    private bool IsDiagnosticMode() {
        return GetSource().GetHost().azhc() == czr.Diagnostic;
    }
}
