/*
 * Serializes a list of QU4 extension entries through the kUR writer from context.cURiFt(), all
 * inside one wrapper element named from the caller's prefix. Write routes each non-null entry by
 * comparing its X() string with a fixed set of constants and hands it to a matching private
 * writer. Unmatched entries go to WriteRawExtension, which re-emits stored text; so do some
 * entries whose structured payload is missing. Most writers emit an outer wrapper carrying X() and
 * then a namespaced inner element, closing each name with jpiFc in reverse order. StartExtension
 * and EndExtension supply that outer wrapper for the writers that use a fixed prefix.
 */
using System;
using System.Collections.Generic;

internal static class ExtensionListWriter
{
    /// <summary>
    /// Uses the same fixed prefix string that StartExtension and EndExtension use for their
    /// wrapper, and passes no namespace URI.
    /// </summary>
    internal static void Write(og<QU4> extensions, bUV context)
    {
        Write(YFP.O(-745837186), extensions, context);
    }
    /// <summary>
    /// The prefix names the wrapper element; namespaceUri is passed on as null.
    /// </summary>
    internal static void Write(string prefix, og<QU4> extensions, bUV context)
    {
        Write(prefix, null, extensions, context);
    }
    internal static void Write(string prefix, string namespaceUri, og<QU4> extensions, bUV context)
    {
        // When the list is null or Q() returns zero, the method returns before anything is
        // written, so no empty wrapper element appears.
        if (extensions == null || extensions.Q() == 0)
        {
            return; // No elements to write out.
        }

        string uri;
        kUR writer;
        // The wrapper name is the prefix joined with two fixed strings. The same value is passed
        // to jpiFc after the loop, so it must not change in between.
        string name = prefix + YFP.O(-745844016) + YFP.O(-746349773);
        writer = context.cURiFt();
        writer.jpiFv(name);

        // The namespace declaration is keyed by a fixed head string plus the prefix, and is
        // written only when MN.t accepts namespaceUri.
        if (MN.t(namespaceUri))
        {
            writer.O(YFP.O(-745896892) + YFP.O(-745844016) + prefix, namespaceUri);
        }

        foreach (QU4 extension in extensions.H())
        {
            // Null entries are skipped. The rest are routed by exact, case-sensitive string
            // comparison of X() with the constants below, and the first match wins.
            if (extension != null)
            {
                uri = extension.X();
                if (uri == YFP.O(-746341401))
                {
                    WriteDiagramExtension(context, extension);
                }
                else if (uri == YFP.O(-746341452))
                {
                    WriteLayoutExtension(context, extension);
                }
                else if (uri == YFP.O(-746341479))
                {
                    WriteStyleFlagExtension(context, extension);
                }
                else if (uri == YFP.O(-746341581))
                {
                    WriteShapePropertiesExtension(context, extension);
                }
                else if (uri == YFP.O(-746006539))
                {
                    WriteListExtension(extension, context, prefix);
                }
                else if (uri == YFP.O(-746011773))
                {
                    WriteRuleListExtension(extension, context, prefix);
                }
                else if (uri == YFP.O(-746006566))
                {
                    WriteGuidExtension(extension, context, prefix);
                }
                else if (uri == YFP.O(-746341522))
                {
                    WriteReferenceExtension(extension, context);
                }
                else if (uri == YFP.O(-745733621))
                {
                    WriteDataModelExtension(extension, context);
                }
                else if (uri == YFP.O(-745964285))
                {
                    WritePointExtension(extension, context, prefix);
                }
                else if (uri == YFP.O(-745999061))
                {
                    WriteConstraintFlagExtension(context, extension);
                }
                else if (uri == YFP.O(-746011714))
                {
                    WriteChartExtension(context, extension, prefix);
                }
                else
                {
                    // Any X() not matched above is re-emitted from its stored text, so it is still
                    // written out rather than dropped.
                    WriteRawExtension(extension, context);
                }
            }
        }

        // Closes the wrapper opened before the loop. This runs even when every entry was null, so
        // the wrapper can end up empty.
        writer.jpiFc(name);
    }

    /// <summary>
    /// Writes two nested elements. The outer name2 carries X() and a main-namespace declaration;
    /// the inner name holds two jpiFY values (a diagram namespace string and F()) plus a second
    /// namespace declaration. The closes run inner first, then outer.
    /// </summary>
    private static void WriteDataModelExtension(QU4 extension, bUV context)
    {
        kUR writer = context.cURiFt();
        string name = YFP.O(-746335307) + YFP.O(-745844016) + YFP.O(-746341632);
        string key = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-745837186);
        string name2 = YFP.O(-745837186) + YFP.O(-745844016) + YFP.O(-746347931);
        string key2 = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746335307);

        writer.s(name2, YFP.O(-745980751), extension.X());
        writer.O(key, bUb.N(BUb.DrawingMLMain, false));

        writer.jpiFv(name);
        writer.jpiFY(YFP.O(-746345334), bUb.N(BUb.DrawingMLDiagram, false));
        writer.jpiFY(YFP.O(-746342157), extension.F());
        writer.O(key2, bUb.N(BUb.DrawingMLDiagram2008, false));
        writer.jpiFc(name);
        writer.jpiFc(name2);
    }

    private static void WriteReferenceExtension(QU4 extension, bUV context)
    {
        kUR writer = context.cURiFt();

        // The structured form is written only when x() is present; otherwise the entry falls back
        // to its stored raw text.
        if (extension.x() != null)
        {
            string name = YFP.O(-746342192) + YFP.O(-745844016) + YFP.O(-746342169);
            string key= YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746342192);
            string name2 = YFP.O(-745837186) + YFP.O(-745844016) + YFP.O(-746347931);

            GU4 reference = extension.x();

            writer.s(name2, YFP.O(-745980751), extension.X());
            // Here writer.s gets the namespace key as its second argument, while the outer call
            // gets a fixed attribute name.
            writer.s(name, key, YFP.O(-746333294));

            writer.jpiFY(YFP.O(-746342181), reference.n());
            // m() and b() pass through bu.A3 before being written, while n() is written as is.
            writer.jpiFY(YFP.O(-745837218), bu.A3(reference.m()));
            writer.jpiFY(YFP.O(-745835794), bu.A3(reference.b()));
            writer.jpiFc(name);
            writer.jpiFc(name2);
        }
        else
        {
            WriteRawExtension(extension, context);
        }
    }

    private static void WriteRuleListExtension(QU4 extension, bUV context, string prefix)
    {
        kUR writer = context.cURiFt();

        // With no P().O() payload, the stored text U() is written if it is non-empty. If U() is
        // null or empty, the entry produces no output at all.
        if (extension.P().O() == null)
        {
            if (!string.IsNullOrEmpty(extension.U()))
            {
                WriteRawExtension(extension, context);
            }

            return; // No element to be written to the file.
        }

        string name = YFP.O(-746333372) + YFP.O(-745844016) + YFP.O(-746347889);
        string key = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746333372);
        // The outer wrapper uses the caller's prefix, not the fixed one from StartExtension.
        string name2 = prefix + YFP.O(-745844016) + YFP.O(-746347931);
        string name3 = YFP.O(-746333372) + YFP.O(-745844016) + YFP.O(-745837226);
        string name4 = YFP.O(-746333372) + YFP.O(-745844016) + YFP.O(-746347995);

        writer.s(name2, YFP.O(-745980751), extension.X());
        writer.O(key, YFP.O(-746333362));

        writer.jpiFv(name);
        // Inside the element, b().t() is written as name3, then XUN.w handles u() under name4.
        writer.jpiFe(name3, extension.P().O().b().t());
        XUN.w(name4, extension.P().O().u(), context, false);
        writer.jpiFc(name);
        writer.jpiFc(name2);
    }

    private static void WriteGuidExtension(QU4 extension, bUV context, string prefix)
    {
        kUR writer = context.cURiFt();

        // Guid.Empty counts as having no id, and the same raw-text fallback as the rule-list case
        // applies.
        if (extension.E() == Guid.Empty)
        {
            if (!string.IsNullOrEmpty(extension.U()))
            {
                WriteRawExtension(extension, context);
            }

            return; // No element to be written to the file.
        }

        string name = YFP.O(-746333437) + YFP.O(-745844016) + YFP.O(-746347921);
        string key = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746333437);
        string name2 = prefix + YFP.O(-745844016) + YFP.O(-746347931);

        writer.s(name2, YFP.O(-745980751), extension.X());
        writer.O(key, YFP.O(-746333963));

        // The GUID is formatted with a fixed format string and upper-cased with the invariant
        // culture, so the result does not depend on the current culture.
        string id = extension.E().ToString(YFP.O(-745837410)).ToUpperInvariant();
        // The inner element is written by a single writer.p call and gets no jpiFc of its own;
        // only name2 is closed afterwards.
        writer.p(name, YFP.O(-746004502), id);
        writer.jpiFc(name2);
    }

    /// <summary>
    /// Rebuilds stored markup. V() returns text for the context's cURiFB() setting. Every
    /// occurrence of a C() key wrapped in a fixed format string is replaced by the same format
    /// applied to dURiFv of that key's bytes, or removed when the bytes are null.
    /// </summary>
    private static void WriteRawExtension(QU4 extension, bUV context)
    {
        string property = extension.V(context.cURiFB());

        foreach (KeyValuePair<string, byte[]> entry in extension.C())
        {
            string strB;
            string strA = string.Format(YFP.O(-746334006), entry.Key);
            if (entry.Value == null)
            {
                strB = string.Empty;
            }
            else
            {
                strB = string.Format(YFP.O(-746334006), context.dURiFv(entry.Value));
            }
            // string.Replace swaps every occurrence, and entries are applied one after another in
            // C() enumeration order.
            property = property.Replace(strA, strB);
        }

        // The final text goes out in one jpiFn call, with no wrapper added here.
        context.cURiFt().jpiFn(property);
    }

    private static void WritePointExtension(QU4 extension, bUV context, string prefix)
    {
        kUR writer = context.cURiFt();
        string name = YFP.O(-746334041) + YFP.O(-745844016) + YFP.O(-746342289);
        string key = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746334041);
        string name2 = prefix + YFP.O(-745844016) + YFP.O(-746347931);

        writer.s(name2, YFP.O(-745980751), extension.X());

        writer.jpiFv(name);
        // Unlike the other writers, the namespace declaration is written after the inner element
        // is started rather than before it.
        writer.O(key, YFP.O(-746334038));
        SUN.n(extension.D(), context);
        writer.jpiFc(name);
        writer.jpiFc(name2);
    }

    /// <summary>
    /// Has no inner element of its own: XUN.q writes S() directly inside the prefix-based wrapper,
    /// using the same namespace key and value as WriteRuleListExtension.
    /// </summary>
    private static void WriteListExtension(QU4 extension, bUV context, string prefix)
    {
        kUR writer = context.cURiFt();
        string name = prefix + YFP.O(-745844016) + YFP.O(-746347931);
        string key = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746333372);

        writer.s(name, YFP.O(-745980751), extension.X());
        writer.O(key, YFP.O(-746333362));
        XUN.q(YFP.O(-746333372), extension.S(), context);
        writer.jpiFc(name);
    }

    private static void WriteShapePropertiesExtension(bUV context, QU4 extension)
    {
        string name = YFP.O(-745769282) + YFP.O(-745844016) + YFP.O(-746342218);
        // Uses the fixed-prefix wrapper from StartExtension and EndExtension; WUN.d writes i()
        // under name between them.
        StartExtension(context, extension);
        WUN.d(name, extension.i(), context);
        EndExtension(context);
    }

    private static void WriteChartExtension(bUV context, QU4 extension, string prefix)
    {
        // The chart namespace is resolved with strictness false, whatever the context's cURiFB()
        // setting.
        string nsDrawingMl2007 = bUb.N(BUb.DrawingMLChart2007, false);
        string key = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746337496);
        string name = YFP.O(-746337496) + YFP.O(-745844016) + YFP.O(-746342282);
        string name2 = prefix + YFP.O(-745844016) + YFP.O(-746347931);

        kUR writer = context.cURiFt();
        writer.s(name2, YFP.O(-745980751), extension.X());
        writer.O(key, nsDrawingMl2007);

        writer.jpiFv(name);
        // XUN.v receives r() together with the chart prefix string.
        XUN.v(extension.r(), context, false, YFP.O(-746337496));
        writer.jpiFc(name);
        writer.jpiFc(name2);
    }

    private static void WriteStyleFlagExtension(bUV context, QU4 extension)
    {
        // Writes H() as a boolean flag under a fixed prefix, local name and namespace URI.
        WriteBooleanExtension(context, extension, YFP.O(-745769282), YFP.O(-746342233), extension.H(), YFP.O(-746336468));
    }

    private static void WriteConstraintFlagExtension(bUV context, QU4 extension)
    {
        // Same pattern as the style flag, with w() as the value and different fixed strings.
        WriteBooleanExtension(context, extension, YFP.O(-746334102), YFP.O(-745672097), extension.w(), YFP.O(-746334115));
    }

    /// <summary>
    /// Shared body for single-flag extensions. Inside the StartExtension wrapper, it writes one
    /// element named prefix plus localName, declares namespaceUri under a key built from the same
    /// prefix, and writes value via kURiFX under a fixed attribute name.
    /// </summary>
    private static void WriteBooleanExtension(bUV context, QU4 extension, string prefix, string localName, bool value, string namespaceUri)
    {
        kUR writer = context.cURiFt();

        StartExtension(context, extension);

        string name = prefix + YFP.O(-745844016) + localName;
        string nsDrawingMl = YFP.O(-745896892) + YFP.O(-745844016) + prefix;
        writer.s(name, nsDrawingMl, namespaceUri);
        writer.kURiFX(YFP.O(-746004502), value);
        writer.jpiFc(name);

        EndExtension(context);
    }

    private static void StartExtension(bUV context, QU4 extension)
    {
        string name2 = YFP.O(-745837186) + YFP.O(-745844016) + YFP.O(-746347931);
        string nsDrawingMl = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-745837186);

        // Only this helper picks the namespace form from the context: strict when cURiFB() equals
        // cCb.Strict, otherwise the non-strict form the other writers always request.
        bool strictNs = context.cURiFB() == cCb.Strict;
        string nsDrawingML = bUb.N(BUb.DrawingMLMain, strictNs);

        // A single five-argument writer.s call writes the wrapper name, X() and the namespace
        // declaration together.
        context.cURiFt().s(name2, YFP.O(-745980751), extension.X(), nsDrawingMl, nsDrawingML);
    }

    private static void EndExtension(bUV context)
    {
        // Must follow a StartExtension call; name2 is built exactly as there so the names match.
        string name2 = YFP.O(-745837186) + YFP.O(-745844016) + YFP.O(-746347931);

        context.cURiFt().jpiFc(name2);
    }

    private static void WriteLayoutExtension(bUV context, QU4 extension)
    {
        // When s() is null, nothing is written, not even the raw text, unlike the GUID and
        // rule-list cases.
        if (extension.s() == null)
        {
            return; // Don't write anything if there is no element.
        }

        string name = YFP.O(-745769282) + YFP.O(-745844016) + YFP.O(-746342267);
        string nsDrawingMl = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-745769282);

        pUm layoutDef = extension.s();

        kUR writer = context.cURiFt();
        StartExtension(context, extension);

        writer.s(name, nsDrawingMl, YFP.O(-746336468));
        // SUN.d writes the layout definition inside name, between the namespaced element and its
        // close.
        SUN.d(layoutDef, context, false);
        writer.jpiFc(name);

        EndExtension(context);
    }

    private static void WriteDiagramExtension(bUV context, QU4 extension)
    {
        // When Q() is null, the method returns before StartExtension, so the entry produces no
        // output.
        if (extension.Q() == null)
        {
            return;
        }

        string name = YFP.O(-746342255) + YFP.O(-745844016) + YFP.O(-746344665);
        string nsDrawingMl = YFP.O(-745896892) + YFP.O(-745844016) + YFP.O(-746342255);

        WUg diagram = extension.Q();

        StartExtension(context, extension);
        
        var writer = context.cURiFt();
        writer.s(name, nsDrawingMl, YFP.O(-746334177));

        // K() is written through its ToString result, and u() is written directly.
        writer.jpiFY(YFP.O(-745882630), diagram.K().ToString());
        writer.jpiFY(YFP.O(-745893540), diagram.u());

        // V() and U() are each optional; each one that is present is written through DUN.d with
        // its four values and the context.
        zU4 background = diagram.V();
        if (background != null)
        {
            DUN.d(YFP.O(-746334854), background.n(), background.B(), background.b(), background.DXiFd(), context);
        }

        zU4 whole = diagram.U();
        if (whole != null)
        {
            DUN.d(YFP.O(-746333730), whole.n(), whole.B(), whole.b(), whole.DXiFd(), context);
        }

        writer.jpiFc(name);

        EndExtension(context);
    }
}
