/*
 * Maps each OpenXmlPartKind value to a namespace string in two parallel tables, Strict and
 * Transitional, which the static constructor fills once from StringTable2 keys. An instance fixes
 * its mode at construction, and every instance getter returns the entry for one part kind from the
 * chosen table through GetNamespace. Static helpers look up a kind in either table and convert a
 * string between the tables by matching slot. Three more helpers test membership in fixed lists
 * built from Transitional entries and extra keys.
 */
using System.Collections.Generic;

/// <summary>
/// Contains namespaces for supported document formats (OfficeMath, DrawingML, VML etc.). Returns the appropriate string
/// depending on the version of Open Packaging Convention is set in current save options.
/// </summary>
internal sealed class NamespaceRegistry
{
    /// <summary>
    /// Fixed per instance: true makes GetNamespace read sStrictNamespaces, and false makes it read
    /// sTransitionalNamespaces.
    /// </summary>
    readonly bool mIsStrict;
    /// <summary>
    /// Holds the seven Transitional entries that IsMainNamespace tests.
    /// </summary>
    private static readonly List<string> sExtensionNamespaces;
    /// <summary>
    /// Holds the six ChartEx kinds in their Transitional form, tested by IsChartExNamespace.
    /// </summary>
    private static readonly List<string> sChartExNamespaces;
    /// <summary>
    /// Holds four strings taken straight from StringTable2 keys, not read from either table.
    /// </summary>
    private static readonly List<string> sKnownNamespaces;
    /// <summary>
    /// Both arrays share one index scheme: slot i holds the namespace for the part kind whose int
    /// value is i. The same slot therefore links a Strict string to its Transitional counterpart,
    /// which ToPrimaryName and ToAlternateName rely on.
    /// </summary>
    static readonly string[] sStrictNamespaces;
    static readonly string[] sTransitionalNamespaces;

    internal NamespaceRegistry(bool onlyStrict)
    {
        mIsStrict = onlyStrict;
    }

    static NamespaceRegistry()
    {
        sExtensionNamespaces = new List<string>();
        sChartExNamespaces = new List<string>();
        // These contain alias values that occur in the documents.
        sKnownNamespaces = new List<string>();

        // The Init methods write slots 0 through 40, so the length returned here must be at least
        // 41 or filling the tables throws IndexOutOfRangeException.
        var length = ReflectionHelper.ecin(typeof(OpenXmlPartKind), 41);
        sStrictNamespaces = new string[length];
        // Both tables must be filled before the list additions below, because those read them
        // through LookupNamespace.
        InitStrictNamespaces();
        sTransitionalNamespaces = new string[length];
        InitTransitionalNamespaces();

        // Every list entry is the Transitional form, so a Strict string matches only where both
        // tables hold the same text.
        sExtensionNamespaces.Add(LookupNamespace(OpenXmlPartKind.WordprocessingCanvas, false));
        sExtensionNamespaces.Add(LookupNamespace(OpenXmlPartKind.DrawingMLIso29500, false));
        sExtensionNamespaces.Add(LookupNamespace(OpenXmlPartKind.W14Markup, false));
        sExtensionNamespaces.Add(LookupNamespace(OpenXmlPartKind.WordprocessingGroup, false));
        sExtensionNamespaces.Add(LookupNamespace(OpenXmlPartKind.WordprocessingInk, false));
        sExtensionNamespaces.Add(LookupNamespace(OpenXmlPartKind.WordrocessingShape, false));
        sExtensionNamespaces.Add(LookupNamespace(OpenXmlPartKind.MarkupCompatibility, false));

        // ChartEx namespaces.
        sChartExNamespaces.Add(LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false));
        sChartExNamespaces.Add(LookupNamespace(OpenXmlPartKind.DrawingMLChartEx1, false));
        sChartExNamespaces.Add(LookupNamespace(OpenXmlPartKind.DrawingMLChartEx2, false));
        sChartExNamespaces.Add(LookupNamespace(OpenXmlPartKind.DrawingMLChartEx3, false));
        sChartExNamespaces.Add(LookupNamespace(OpenXmlPartKind.DrawingMLChartEx4, false));
        sChartExNamespaces.Add(LookupNamespace(OpenXmlPartKind.DrawingMLChartEx5, false));

        // Namespaces that occur in existing documents.
        sKnownNamespaces.Add(StringTable2.Lookup(-2076985880));
        sKnownNamespaces.Add(StringTable2.Lookup(-2076986356));
        sKnownNamespaces.Add(StringTable2.Lookup(-2076986274));
        sKnownNamespaces.Add(StringTable2.Lookup(-2076986262));
    }

    /// <summary>
    /// Tests ordinal membership in sExtensionNamespaces, meaning the seven kinds added in the
    /// static constructor. OpenXmlPartKind.Main is not among them.
    /// </summary>
    internal static bool IsMainNamespace(string str)
    {
        return sExtensionNamespaces.Contains(str);
    }

    /// <summary>
    /// Matches only the six ChartEx entries, in their Transitional form, with ordinal comparison.
    /// </summary>
    internal static bool IsChartExNamespace(string str)
    {
        return sChartExNamespaces.Contains(str);
    }

    /// <summary>
    /// Returns whether the string is one of the namespaces that occur in existing documents.
    /// </summary>
    internal static bool IsKnownNamespace(string str)
    {
        // Compares ordinally against the four known strings. The last of them uses the same key as
        // Transitional slot 27, so that slot's text always counts as known.
        return sKnownNamespaces.Contains(str);
    }

    /// <summary>
    /// Returns Strict or Transitional namespace based on current save options.
    /// </summary>
    private string GetNamespace(OpenXmlPartKind name)
    {
        // The mode changes the result only for slots whose Strict and Transitional keys differ,
        // namely 0, 1, 4 to 10, 26 and 27. Every other slot uses one key in both tables.
        return LookupNamespace(name, mIsStrict);
    }

    internal static string LookupNamespace(OpenXmlPartKind name, bool getStrict)
    {
        // The kind is cast to int and used directly as the array index, so a value outside the
        // array throws IndexOutOfRangeException.
        return (getStrict ? sStrictNamespaces : sTransitionalNamespaces)[(int)name];
    }

    /// <summary>
    /// Returns Transitional namespace based on passed Strict namespace string.
    /// </summary>
    internal static string ToPrimaryName(string strict)
    {
        // Scans in index order, and the first Strict slot equal to the argument decides the
        // result. For example, the Strict text of slot 0 returns the Transitional text of slot 0,
        // while text shared by both tables comes back as itself.
        for (int counter = 0; counter < sStrictNamespaces.Length; counter++)
        {
            if (sStrictNamespaces[counter] == strict)
            {
                return sTransitionalNamespaces[counter];
            }
        }

        // When nothing matches, the argument is returned unchanged, so Transitional or unknown
        // text passes through.
        return strict;
    }

    /// <summary>
    /// Returns Strict namespace based on passed Transitional namespace string.
    /// </summary>
    internal static string ToAlternateName(string trans)
    {
        // This mirrors ToPrimaryName but scans the Transitional table and answers from the Strict
        // one.
        for (int counter = 0; counter < sTransitionalNamespaces.Length; counter++)
        {
            if (sTransitionalNamespaces[counter] == trans)
            {
                return sStrictNamespaces[counter];
            }
        }

        // Unmatched input is returned exactly as given.
        return trans;
    }

    /// <summary>
    /// Relationship namespace depending on the save format version.
    /// </summary>
    internal string GetRelationshipsNamespace()
    {
        // Each getter from here on passes one fixed kind to GetNamespace, so its result depends
        // only on the instance's mode.
        return this.GetNamespace(OpenXmlPartKind.Relationships);
    }

    /// <summary>
    /// WordprocessingML namespace depending on the save format version.
    /// </summary>
    internal string GetMainNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.Main);
    }

    /// <summary>
    /// Beta 2006 WordprocessingML namespace.
    /// </summary>
    internal string GetWmlBetaNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.WmlBeta);
    }

    internal string GetSchemaLibraryNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.SchemaLibrary);
    }

    internal string GetCustomXmlNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.CustomXml);
    }

    internal string GetDrawingMlNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingML);
    }

    internal string GetDrawingMlMainNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLMain);
    }

    internal string GetDrawingMlPictureNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLPicture);
    }

    internal string GetDrawingMlDiagramNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLDiagram);
    }

    internal string GetDrawingMlChartNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLChart);
    }

    internal string GetDrawingMlLockedCanvasNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLLockedCanvas);
    }

    internal string GetActiveXNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.ActiveX);
    }

    internal string GetDigitalSignatureNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DigitalSignature);
    }

    /// <summary>
    /// Microsoft DigitalSignature namespace found in microsoft documents.
    /// <p>
    /// &lt;Relationship Id="rId3" Type="http://schemas.microsoft.com/office/2006/relationships/digitalsignature/signature" Target="_xmlsignatures/sig1.xml"/&gt;
    /// </p>
    /// </summary>
    internal string GetMicrosoftDigitalSignatureNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.MicrosoftDigitalSignature);
    }

    /// <summary>
    /// Compatibility (mc) namespace.
    /// </summary>
    internal string GetMarkupCompatibilityNamespace()
    {
        // MarkupCompatibility is also listed in sExtensionNamespaces in its Transitional form, so
        // in Transitional mode IsMainNamespace accepts this getter's result.
        return this.GetNamespace(OpenXmlPartKind.MarkupCompatibility);
    }

    internal string GetWordprocessingCanvasNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.WordprocessingCanvas);
    }

    internal string GetDrawingMlIso29500Namespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLIso29500);
    }

    internal string GetWordprocessingGroupNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.WordprocessingGroup);
    }

    internal string GetWordprocessingInkNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.WordprocessingInk);
    }

    internal string GetWordprocessingShapeNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.WordrocessingShape);
    }

    internal string GetMathNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.Math);
    }

    internal string GetW14MarkupNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.W14Markup);
    }

    internal string GetW15MarkupNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.W15Markup);
    }

    internal string GetDrawingMlChartExNamespace()
    {
        // In Transitional mode these six ChartEx getters return exactly the entries that
        // IsChartExNamespace accepts.
        return this.GetNamespace(OpenXmlPartKind.DrawingMLChartEx);
    }

    internal string GetDrawingMlChartEx1Namespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLChartEx1);
    }

    internal string GetDrawingMlChartEx2Namespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLChartEx2);
    }

    internal string GetDrawingMlChartEx3Namespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLChartEx3);
    }

    internal string GetDrawingMlChartEx4Namespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLChartEx4);
    }

    internal string GetDrawingMlChartEx5Namespace()
    {
        return this.GetNamespace(OpenXmlPartKind.DrawingMLChartEx5);
    }

    internal string GetW16SymexNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.W16Symex);
    }

    internal string GetW16CidNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.W16Cid);
    }

    internal string GetW16MarkupNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.W16Markup);
    }

    internal string GetW16CexNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.W16Cex);
    }

    internal string GetW16SdtdhNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.W16Sdtdh);
    }

    internal string GetCommentReactionNamespace()
    {
        return this.GetNamespace(OpenXmlPartKind.CommentReaction);
    }

    /// <summary>
    /// Transitional namespaces.
    /// </summary>
    private static void InitTransitionalNamespaces()
    {
        // Each of slots 0 to 40 is written exactly once. The writes are out of numeric order (26
        // and 27 come after 13, and 24 and 25 sit among 20 to 23), which does not matter because
        // no slot is assigned twice.
        sTransitionalNamespaces[0] = StringTable2.Lookup(-2076986199);
        sTransitionalNamespaces[1] = StringTable2.Lookup(-2076986137);
        sTransitionalNamespaces[2] = StringTable2.Lookup(-2076985564);
        sTransitionalNamespaces[3] = StringTable2.Lookup(-2076985503);
        sTransitionalNamespaces[4] = StringTable2.Lookup(-2076985439);
        sTransitionalNamespaces[5] = StringTable2.Lookup(-2076985829);
        sTransitionalNamespaces[6] = StringTable2.Lookup(-2076985770);
        sTransitionalNamespaces[7] = StringTable2.Lookup(-2076985710);
        sTransitionalNamespaces[8] = StringTable2.Lookup(-2076985645);
        sTransitionalNamespaces[9] = StringTable2.Lookup(-2076989156);
        sTransitionalNamespaces[10] = StringTable2.Lookup(-2076989089);
        sTransitionalNamespaces[11] = StringTable2.Lookup(-2076989037);
        sTransitionalNamespaces[12] = StringTable2.Lookup(-2076989020);
        sTransitionalNamespaces[13] = StringTable2.Lookup(-2076989411);
        sTransitionalNamespaces[26] = StringTable2.Lookup(-2076989401);
        // This uses the same key as the last entry added to sKnownNamespaces.
        sTransitionalNamespaces[27] = StringTable2.Lookup(-2076986262);

        // Slots 14 to 25 and 28 to 40 reuse the Strict table's keys, so their text is the same in
        // both modes.
        sTransitionalNamespaces[14] = StringTable2.Lookup(-2076989285);
        sTransitionalNamespaces[15] = StringTable2.Lookup(-2076989223);
        sTransitionalNamespaces[16] = StringTable2.Lookup(-2076988656);
        sTransitionalNamespaces[17] = StringTable2.Lookup(-2076988594);
        sTransitionalNamespaces[18] = StringTable2.Lookup(-2076988538);
        sTransitionalNamespaces[19] = StringTable2.Lookup(-2076988424);
        sTransitionalNamespaces[20] = StringTable2.Lookup(-2076988880);
        sTransitionalNamespaces[24] = StringTable2.Lookup(-2076988803);
        sTransitionalNamespaces[21] = StringTable2.Lookup(-2076988738);
        sTransitionalNamespaces[25] = StringTable2.Lookup(-2076988677);
        sTransitionalNamespaces[22] = StringTable2.Lookup(-2076988102);
        sTransitionalNamespaces[23] = StringTable2.Lookup(-2076988043);
        sTransitionalNamespaces[28] = StringTable2.Lookup(-2076987987);
        sTransitionalNamespaces[29] = StringTable2.Lookup(-2076987922);
        sTransitionalNamespaces[30] = StringTable2.Lookup(-2076988381);
        sTransitionalNamespaces[31] = StringTable2.Lookup(-2076988314);
        sTransitionalNamespaces[32] = StringTable2.Lookup(-2076988197);
        sTransitionalNamespaces[33] = StringTable2.Lookup(-2076987617);
        sTransitionalNamespaces[34] = StringTable2.Lookup(-2076987565);
        sTransitionalNamespaces[35] = StringTable2.Lookup(-2076987502);
        sTransitionalNamespaces[36] = StringTable2.Lookup(-2076987437);
        sTransitionalNamespaces[37] = StringTable2.Lookup(-2076987880);
        sTransitionalNamespaces[38] = StringTable2.Lookup(-2076987815);
        sTransitionalNamespaces[39] = StringTable2.Lookup(-2076987758);
        sTransitionalNamespaces[40] = StringTable2.Lookup(-2076987694);
    }

    /// <summary>
    /// Strict namespaces, indexed in the order of the part kinds.
    /// </summary>
    private static void InitStrictNamespaces()
    {
        // Uses the same slot layout and write order as InitTransitionalNamespaces. Only slots 0,
        // 1, 4 to 10, 26 and 27 use keys that differ from the Transitional table.
        sStrictNamespaces[0] = StringTable2.Lookup(-2076991216);
        sStrictNamespaces[1] = StringTable2.Lookup(-2076991150);
        // Slots 2 and 3, like 11 to 13 below, share their keys with the Transitional table.
        sStrictNamespaces[2] = StringTable2.Lookup(-2076985564);
        sStrictNamespaces[3] = StringTable2.Lookup(-2076985503);
        sStrictNamespaces[4] = StringTable2.Lookup(-2076991077);
        sStrictNamespaces[5] = StringTable2.Lookup(-2076991071);
        sStrictNamespaces[6] = StringTable2.Lookup(-2076991008);
        sStrictNamespaces[7] = StringTable2.Lookup(-2076991440);
        sStrictNamespaces[8] = StringTable2.Lookup(-2076991419);
        sStrictNamespaces[9] = StringTable2.Lookup(-2076991350);
        sStrictNamespaces[10] = StringTable2.Lookup(-2076991271);
        sStrictNamespaces[11] = StringTable2.Lookup(-2076989037);
        sStrictNamespaces[12] = StringTable2.Lookup(-2076989020);
        sStrictNamespaces[13] = StringTable2.Lookup(-2076989411);
        // Slots 26 and 27 use their own keys, so unlike Transitional slot 27 the Strict slot 27
        // does not share a key with sKnownNamespaces.
        sStrictNamespaces[26] = StringTable2.Lookup(-2076991263);
        sStrictNamespaces[27] = StringTable2.Lookup(-2076990679);

        sStrictNamespaces[14] = StringTable2.Lookup(-2076989285);
        sStrictNamespaces[15] = StringTable2.Lookup(-2076989223);
        sStrictNamespaces[16] = StringTable2.Lookup(-2076988656);
        sStrictNamespaces[17] = StringTable2.Lookup(-2076988594);
        sStrictNamespaces[18] = StringTable2.Lookup(-2076988538);
        sStrictNamespaces[19] = StringTable2.Lookup(-2076988424);
        sStrictNamespaces[20] = StringTable2.Lookup(-2076988880);
        sStrictNamespaces[24] = StringTable2.Lookup(-2076988803);
        sStrictNamespaces[21] = StringTable2.Lookup(-2076988738);
        sStrictNamespaces[25] = StringTable2.Lookup(-2076988677);
        sStrictNamespaces[22] = StringTable2.Lookup(-2076988102);
        sStrictNamespaces[23] = StringTable2.Lookup(-2076988043);
        sStrictNamespaces[28] = StringTable2.Lookup(-2076987987);
        sStrictNamespaces[29] = StringTable2.Lookup(-2076987922);
        sStrictNamespaces[30] = StringTable2.Lookup(-2076988381);
        sStrictNamespaces[31] = StringTable2.Lookup(-2076988314);
        sStrictNamespaces[32] = StringTable2.Lookup(-2076988197);
        sStrictNamespaces[33] = StringTable2.Lookup(-2076987617);
        sStrictNamespaces[34] = StringTable2.Lookup(-2076987565);
        sStrictNamespaces[35] = StringTable2.Lookup(-2076987502);
        sStrictNamespaces[36] = StringTable2.Lookup(-2076987437);
        sStrictNamespaces[37] = StringTable2.Lookup(-2076987880);
        sStrictNamespaces[38] = StringTable2.Lookup(-2076987815);
        sStrictNamespaces[39] = StringTable2.Lookup(-2076987758);
        sStrictNamespaces[40] = StringTable2.Lookup(-2076987694);
    }
}
