/*
 * Holds a source string, tag, label, fill flag and fragment list, and renders itself as text by
 * passing itself to ReportArchiveWriter.WriteMemberDeclaration over a StringWriter and returning
 * the collected output.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal class TemplateNode {
    internal bool IsFilled;
    internal System.Collections.Generic.List<ChildEntry> Fragments;
    private NamedItemList itemList;
    private string source;
    internal string Tag;
    internal string Label;
    internal TemplateNode(string source) {
        this.source = source;
        Fragments = new System.Collections.Generic.List<ChildEntry>();
    }
    public string GetLabel() {
        return Label;
    }
    public string GetSource() {
        return source;
    }
    public void SetSource(string source) {
        this.source = source;
    }
    public NamedItemList Writer() {
        // Created on first call and bound to this node; later calls return the same instance.
        if (itemList == null) itemList = new NamedItemList(this);return itemList;
    }
    internal string RenderToString() {
        System.IO.StringWriter output;System.Text.StringBuilder builder = new System.Text.StringBuilder();System.IO.StringWriter writer = new System.IO.StringWriter(builder);output = writer;
        ReportArchiveWriter.WriteMemberDeclaration(this, output, false);output.Flush();return builder.ToString();
    }
}
