/*
 * Writes a collection of X6 extension objects through the rYa writer that context.Ga() returns.
 * Pxa.c opens a list named from the caller's prefix. It then dispatches each non-null extension by
 * comparing its u() value with a fixed set of iEb.i strings. A match goes to a dedicated writer; a
 * null or unmatched value falls back to the text from extension.s, with placeholders substituted.
 * All writers share one writer object, so every writer's closing calls must mirror its opening
 * calls in reverse order.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Shapes;

/// <summary>
/// Holds no state of its own; everything it writes goes through the context passed in.
/// </summary>
internal static class Pxa
{
    /// <summary>
    /// Uses iEb.i(-612983666), the same prefix that WriteExtensionStart, WriteDiagramExtension and
    /// WriteSizedExtension hard-code, so through this entry point all extension names share one
    /// prefix.
    /// </summary>
    internal static void a(Jf<X6> extensions, IFa context)
    {
        Pxa.b(iEb.i(-612983666), extensions, context);
    }

    /// <summary>
    /// Passes null as namespaceUri; c checks it with VO.d before writing any namespace attribute.
    /// </summary>
    internal static void b(string prefix, Jf<X6> extensions, IFa context)
    {
        Pxa.c(prefix, null, extensions, context);
    }

    internal static void c(string prefix, string namespaceUri, Jf<X6> extensions, IFa context)
    {
        // A null collection, or one whose F() is zero, writes nothing at all, not even the list's
        // opening and closing calls.
        if (extensions == null || extensions.F() == 0)
        {
            return;
        }

        string uri;
        rYa writer;
        // iEb.i(-612927810) is the separator that joins every prefix and local name in this class.
        string listName = prefix + iEb.i(-612927810) + iEb.i(-613412273);
        writer = context.Ga();
        writer.vJ1RIb(listName);
        // The attribute name follows the pattern iEb.i(-612928125), separator, prefix, which each
        // writer below repeats for its own prefix.
        if (VO.d(namespaceUri))
        {
            writer.i(iEb.i(-612928125) + iEb.i(-612927810) + prefix, namespaceUri);
        }

        foreach (X6 extension in extensions.H())
        {
            // Null entries are skipped without output; the list is still closed afterwards.
            if (extension != null)
            {
                uri = extension.u();
                // A null u() could match none of the cases below, so it goes straight to the raw
                // writer. The string comparisons are by value, and the first matching branch wins.
                if (uri == null)
                {
                    WriteRawExtension(extension, context);
                }
                else if (uri == iEb.i(-613354774))
                {
                    WriteSizeInfoExtension(context, extension);
                }
                else if (uri == iEb.i(-613354951))
                {
                    WriteModelExtension(context, extension);
                }
                else if (uri == iEb.i(-613354988))
                {
                    WriteFirstFlagExtension(context, extension);
                }
                else if (uri == iEb.i(-613355074))
                {
                    WriteMainExtension(context, extension);
                }
                else if (uri == iEb.i(-613117478))
                {
                    WriteNestedExtension(extension, context, prefix);
                }
                else if (uri == iEb.i(-613113341))
                {
                    WriteReferencedExtension(extension, context, prefix);
                }
                else if (uri == iEb.i(-613117655))
                {
                    WriteGuidExtension(extension, context, prefix);
                }
                else if (uri == iEb.i(-613354909))
                {
                    WriteSizedExtension(extension, context);
                }
                else if (uri == iEb.i(-613398638))
                {
                    WriteDiagramExtension(extension, context);
                }
                else if (uri == iEb.i(-613100890))
                {
                    WriteDrawingExtension(extension, context, prefix);
                }
                else if (uri == iEb.i(-613060603))
                {
                    WriteSecondFlagExtension(context, extension);
                }
                else if (uri == iEb.i(-613113292))
                {
                    WriteChartExtension(context, extension, prefix);
                }
                else
                {
                    // Unrecognized URIs keep their content through the raw writer instead of being
                    // dropped.
                    WriteRawExtension(extension, context);
                }
            }
        }

        // Closes the list by the same name; the output stays balanced only if every writer above
        // closes everything it opened.
        writer.vJ1RIc(listName);
    }

    /// <summary>
    /// Ignores the caller's prefix and always uses iEb.i(-612983666) for the outer name. The main
    /// namespace is resolved with false rather than with the strictness test in
    /// WriteExtensionStart. Between opening and closing elementName, it passes a fixed namespace
    /// value and extension.v() to vJ1RIn.
    /// </summary>
    private static void WriteDiagramExtension(X6 extension, IFa context)
    {
        rYa writer = context.Ga();
        string mainPrefix = iEb.i(-612983666);
        string diagramPrefix = iEb.i(-613356994);
        string elementName = diagramPrefix + iEb.i(-612927810) + iEb.i(-613355123);
        string mainNamespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + mainPrefix;
        string extensionName = mainPrefix + iEb.i(-612927810) + iEb.i(-613409927);
        string diagramNamespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + diagramPrefix;
        writer.z(extensionName, new object[] {iEb.i(-613172917), extension.u()});
        writer.i(mainNamespaceAttribute, Iva.m(Hva.DrawingMLMain, false));
        writer.vJ1RIb(elementName);
        writer.vJ1RIn(iEb.i(-613413624), Iva.m(Hva.DrawingMLDiagram, false));
        writer.vJ1RIn(iEb.i(-613355010), extension.v());
        writer.i(diagramNamespaceAttribute, Iva.m(Hva.DrawingMLDiagram2008, false));
        writer.vJ1RIc(elementName);
        writer.vJ1RIc(extensionName);
    }

    private static void WriteSizedExtension(X6 extension, IFa context)
    {
        rYa writer = context.Ga();
        // Without an L() value there is nothing structured to write, so the extension falls back
        // to raw output.
        if (extension.L() != null)
        {
            n7 size;
            string elementPrefix, elementName, extensionName;
            string mainPrefix = iEb.i(-612983666);
            elementPrefix = iEb.i(-613355043);
            elementName = elementPrefix + iEb.i(-612927810) + iEb.i(-613355030);
            string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
            extensionName = mainPrefix + iEb.i(-612927810) + iEb.i(-613409927);
            writer.z(extensionName, new object[] {iEb.i(-613172917), extension.u()});
            writer.z(elementName, new object[] {namespaceAttribute, iEb.i(-613363179)});
            size = extension.L();
            // e() is passed as is, while h() and g() are first converted by Tf.ya.
            writer.vJ1RIn(iEb.i(-613355050), size.e());
            writer.vJ1RIn(iEb.i(-612983578), Tf.ya(size.h()));
            writer.vJ1RIn(iEb.i(-612983698), Tf.ya(size.g()));
            writer.vJ1RIc(elementName);
            writer.vJ1RIc(extensionName);
            return;
        }

        WriteRawExtension(extension, context);
    }

    private static void WriteReferencedExtension(X6 extension, IFa context, string prefix)
    {
        rYa writer = context.Ga();
        // With no P().i(), raw output is used only when t() is non-empty; otherwise nothing is
        // written. P() itself must not be null, or this line throws.
        if (extension.P().i() == null)
        {
            if (!string.IsNullOrEmpty(extension.t()))
            {
                WriteRawExtension(extension, context);
            }

            return;
        }

        // Shares prefix iEb.i(-613363121) and namespace value iEb.i(-613363271) with
        // WriteNestedExtension.
        string elementPrefix = iEb.i(-613363121);
        string elementName, extensionName;
        string idName = iEb.i(-612983570);
        string childName = iEb.i(-613410119);
        elementName = elementPrefix + iEb.i(-612927810) + iEb.i(-613410029);
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
        extensionName = prefix + iEb.i(-612927810) + iEb.i(-613409927);
        string idElementName = elementPrefix + iEb.i(-612927810) + idName;
        string childElementName = elementPrefix + iEb.i(-612927810) + childName;
        writer.z(extensionName, new object[] {iEb.i(-613172917), extension.u()});
        writer.i(namespaceAttribute, iEb.i(-613363271));
        writer.vJ1RIb(elementName);
        writer.vJ1RIl(idElementName, extension.P().i().g().d());
        xxa.I(childElementName, extension.P().i().j(), context, false);
        writer.vJ1RIc(elementName);
        writer.vJ1RIc(extensionName);
    }

    private static void WriteGuidExtension(X6 extension, IFa context, string prefix)
    {
        rYa writer = context.Ga();
        // Guid.Empty counts as absent. As in WriteReferencedExtension, raw output is used only
        // when t() is non-empty.
        if (extension.Q() == System.Guid.Empty)
        {
            if (!string.IsNullOrEmpty(extension.t()))
            {
                WriteRawExtension(extension, context);
            }

            return;
        }

        string elementPrefix = iEb.i(-613363324);
        string extensionName;
        string elementName = elementPrefix + iEb.i(-612927810) + iEb.i(-613409933);
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
        extensionName = prefix + iEb.i(-612927810) + iEb.i(-613409927);
        writer.z(extensionName, new object[] {iEb.i(-613172917), extension.u()});
        writer.i(namespaceAttribute, iEb.i(-613363202));
        // Upper-casing with the invariant culture makes hex digits a–f come out as A–F whatever
        // the current culture.
        string id = extension.Q().ToString(iEb.i(-612983378)).ToUpperInvariant();
        // Uses the same iEb.i(-613115067) key that WriteFlagExtension passes to rGa1RIu.
        writer.x(elementName, new object[] {iEb.i(-613115067), id});
        writer.vJ1RIc(extensionName);
    }

    private static void WriteRawExtension(X6 extension, IFa context)
    {
        // extension.s receives the context's HFa1RIe() value, the same value WriteExtensionStart
        // compares with pbb.Strict.
        string xml = extension.s(context.HFa1RIe());
        foreach (KeyValuePair<string, byte[]> part in extension.U())
        {
            string replacement;
            // Placeholder and replacement use the same format string. For key K, the token built
            // from K becomes the token built from GFa1RIb(bytes), or is removed when bytes are
            // null. Replace swaps every occurrence, and keys are handled in U()'s enumeration
            // order.
            string placeholder = string.Format(iEb.i(-613363395), part.Key);
            if (part.Value == null)
            {
                replacement = string.Empty;
            }
            else
            {
                replacement = string.Format(iEb.i(-613363395), context.GFa1RIb(part.Value));
            }

            xml = xml.Replace(placeholder, replacement);
        }

        // The text goes out in one vJ1RIe call, with no paired opening and closing calls.
        context.Ga().vJ1RIe(xml);
    }

    private static void WriteDrawingExtension(X6 extension, IFa context, string prefix)
    {
        rYa writer = context.Ga();
        string elementPrefix = iEb.i(-613363424);
        string elementName = elementPrefix + iEb.i(-612927810) + iEb.i(-613355166);
        string extensionName;
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
        extensionName = prefix + iEb.i(-612927810) + iEb.i(-613409927);
        writer.z(extensionName, new object[] {iEb.i(-613172917), extension.u()});
        writer.vJ1RIb(elementName);
        writer.i(namespaceAttribute, iEb.i(-613363427));
        // Qxa.d writes S() between opening and closing elementName. Here the namespace attribute
        // comes after elementName is opened, while WriteReferencedExtension writes it before.
        Qxa.d(extension.S(), context);
        writer.vJ1RIc(elementName);
        writer.vJ1RIc(extensionName);
    }

    private static void WriteNestedExtension(X6 extension, IFa context, string prefix)
    {
        rYa writer = context.Ga();
        string extensionName = prefix + iEb.i(-612927810) + iEb.i(-613409927);
        string elementPrefix = iEb.i(-613363121);
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
        writer.z(extensionName, new object[] {iEb.i(-613172917), extension.u()});
        writer.i(namespaceAttribute, iEb.i(-613363271));
        // Unlike WriteReferencedExtension, nothing is written for the inner content here; xxa.R
        // gets the prefix and N() and does all writing inside the outer pair.
        xxa.R(elementPrefix, extension.N(), context);
        writer.vJ1RIc(extensionName);
    }

    private static void WriteMainExtension(IFa context, X6 extension)
    {
        // Prefix iEb.i(-613355960) is shared with the first flag and model writers; the outer name
        // and namespace come from the WriteExtensionStart and WriteExtensionEnd pair.
        string elementName = iEb.i(-613355960) + iEb.i(-612927810) + iEb.i(-613355205);
        WriteExtensionStart(context, extension);
        Yxa.a(elementName, extension.D(), context);
        WriteExtensionEnd(context);
    }

    private static void WriteChartExtension(IFa context, X6 extension, string prefix)
    {
        rYa writer;
        string chartPrefix = iEb.i(-613359199);
        string elementName, extensionName;
        // Resolved with false whatever the context's strictness.
        string chartNamespace = Iva.m(Hva.DrawingMLChart2007, false);
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + chartPrefix;
        elementName = chartPrefix + iEb.i(-612927810) + iEb.i(-613355141);
        extensionName = prefix + iEb.i(-612927810) + iEb.i(-613409927);
        writer = context.Ga();
        writer.z(extensionName, new object[] {iEb.i(-613172917), extension.u()});
        writer.i(namespaceAttribute, chartNamespace);
        writer.vJ1RIb(elementName);
        // chartPrefix is handed on to xxa.b together with B().
        xxa.b(extension.B(), context, false, chartPrefix);
        writer.vJ1RIc(elementName);
        writer.vJ1RIc(extensionName);
    }

    private static void WriteFirstFlagExtension(IFa context, X6 extension)
    {
        // The namespace value iEb.i(-613356121) matches the one WriteModelExtension writes.
        WriteFlagExtension(context, extension, iEb.i(-613355960), iEb.i(-613355222), extension.H(), iEb.i(-613356121));
    }

    private static void WriteSecondFlagExtension(IFa context, X6 extension)
    {
        WriteFlagExtension(context, extension, iEb.i(-613363363), iEb.i(-613390321), extension.I(), iEb.i(-613363370));
    }

    /// <summary>
    /// Shared by both flag writers, which differ only in prefix, local name, bool source (H() or
    /// I()) and namespace value. It writes the outer start, the inner element with its namespace
    /// pair, the boolean, the inner close and then the outer close.
    /// </summary>
    private static void WriteFlagExtension(IFa context, X6 extension, string elementPrefix, string localName, bool value, string namespaceUri)
    {
        rYa writer = context.Ga();
        WriteExtensionStart(context, extension);
        string elementName = elementPrefix + iEb.i(-612927810) + localName;
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
        writer.z(elementName, new object[] {namespaceAttribute, namespaceUri});
        writer.rGa1RIu(iEb.i(-613115067), value);
        writer.vJ1RIc(elementName);
        WriteExtensionEnd(context);
    }

    private static void WriteExtensionStart(IFa context, X6 extension)
    {
        string extensionName = iEb.i(-612983666) + iEb.i(-612927810) + iEb.i(-613409927);
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + iEb.i(-612983666);
        // Only pbb.Strict switches the namespace; any other HFa1RIe() result gets the non-strict
        // one.
        bool isStrict = context.HFa1RIe() == pbb.Strict;
        string mainNamespace = Iva.m(Hva.DrawingMLMain, isStrict);
        // Unlike the other writers, this one puts the namespace pair in the same array as the URI
        // pair, four items in all.
        context.Ga().z(extensionName, new object[] {iEb.i(-613172917), extension.u(), namespaceAttribute, mainNamespace});
    }

    private static void WriteExtensionEnd(IFa context)
    {
        // Must follow a WriteExtensionStart call. The name is rebuilt the same way, so changing
        // one requires changing the other.
        string extensionName = iEb.i(-612983666) + iEb.i(-612927810) + iEb.i(-613409927);
        context.Ga().vJ1RIc(extensionName);
    }

    private static void WriteModelExtension(IFa context, X6 extension)
    {
        // A null z() writes nothing, with no raw fallback, unlike WriteSizedExtension.
        if (extension.z() == null)
        {
            return;
        }

        string elementPrefix = iEb.i(-613355960);
        string elementName = elementPrefix + iEb.i(-612927810) + iEb.i(-613355256);
        rYa writer;
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
        M7 model = extension.z();
        writer = context.Ga();
        WriteExtensionStart(context, extension);
        writer.z(elementName, new object[] {namespaceAttribute, iEb.i(-613356121)});
        Qxa.a(model, context, false);
        writer.vJ1RIc(elementName);
        WriteExtensionEnd(context);
    }

    private static void WriteSizeInfoExtension(IFa context, X6 extension)
    {
        // A null F() likewise writes nothing at all.
        if (extension.F() == null)
        {
            return;
        }

        a7 first, second;
        k9 info;
        rYa writer;
        string elementPrefix = iEb.i(-613355236);
        string elementName = elementPrefix + iEb.i(-612927810) + iEb.i(-613413441);
        string namespaceAttribute = iEb.i(-612928125) + iEb.i(-612927810) + elementPrefix;
        info = extension.F();
        WriteExtensionStart(context, extension);
        writer = context.Ga();
        writer.z(elementName, new object[] {namespaceAttribute, iEb.i(-613363576)});
        writer.vJ1RIn(iEb.i(-612939285), info.q().ToString());
        writer.vJ1RIn(iEb.i(-612926691), info.j());
        first = info.s();
        // s() and t() are each optional; whichever is present goes to Vxa.a with its own name and
        // four values.
        if (first != null)
        {
            Vxa.a(iEb.i(-613362579), first.e(), first.f(), first.g(), first.n01RIa(), context);
        }

        second = info.t();
        if (second != null)
        {
            Vxa.a(iEb.i(-613363511), second.e(), second.f(), second.g(), second.n01RIa(), context);
        }

        writer.vJ1RIc(elementName);
        WriteExtensionEnd(context);
    }
}
