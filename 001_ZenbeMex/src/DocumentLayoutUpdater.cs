/*
 * Runs a document page-layout update at most once per instance through ITypeReporter.Refresh, and
 * skips the update when fcvx() is true and hasFontData is false.
 */
using System;

internal sealed class DocumentLayoutUpdater : ITypeReporter
{
    internal DocumentLayoutUpdater(ZenbeMex.Document doc) : this(doc, true)
    {
    }

    internal DocumentLayoutUpdater(ZenbeMex.Document doc, bool hasFontData)
    {
        document = doc;
        this.hasFontData = hasFontData;
    }

    void ITypeReporter.Refresh()
    {
        if (updated)
            return;

        if (!this.document.fcvx() || this.hasFontData)
            this.document.UpdatePageLayout();

        // This is set even when the layout step was skipped, so the decision is made only on the
        // first call.
        updated = true;
    }

    Type ITypeReporter.GetReportedType()
    {
        return GetType();
    }

    bool updated = false;

    readonly ZenbeMex.Document document;
    readonly bool hasFontData;
}
