/*
 * Maps each OpenXmlNamespace value to one of two name strings, a primary one and an alternate one,
 * stored in two static arrays that the static constructor fills once. An instance only fixes which
 * of the two arrays its accessor methods read. Static helpers translate a name between the two
 * tables by matching its index, and test membership in three lists: ignorable names,
 * chart-extension names and signature names. The first two lists are built from primary names, the
 * third straight from the string table.
 */
using System;
using System.Collections.Generic;

internal sealed class NamespaceRegistry
{
    /// <summary>
    /// Fixed at construction; GetName reads the alternate table when true and the primary table
    /// when false.
    /// </summary>
    private readonly bool useAlternateNames;

    /// <summary>
    /// Primary names of seven namespaces, matched by exact string equality in IsIgnorable.
    /// </summary>
    private static readonly List<string> ignorableNames;

    /// <summary>
    /// Primary names of the six chart-extension namespaces, matched by IsChartEx.
    /// </summary>
    private static readonly List<string> chartExNames;

    /// <summary>
    /// Four names taken directly from the string table rather than from the namespace arrays.
    /// </summary>
    private static readonly List<string> signatureNames;

    private static readonly string[] alternateNames;

    private static readonly string[] primaryNames;

    internal NamespaceRegistry(bool useAlternateNames)
    {
        this.useAlternateNames = useAlternateNames;
    }

    /// <summary>
    /// Both arrays are allocated and filled before the lists are built, because GetPartName reads
    /// primaryNames; building the lists first would index a null array.
    /// </summary>
    static NamespaceRegistry()
    {
        ignorableNames = new List<string>();
        chartExNames = new List<string>();
        signatureNames = new List<string>();
        // The count returned by EnumHelper2.CheckEnumCount, checked against 41, sizes both arrays;
        // the Init methods write indices 0 through 40, so it must be at least 41.
        int count = EnumHelper2.CheckEnumCount(typeof(OpenXmlNamespace), 41);
        alternateNames = new string[count];
        InitAlternateNames();
        primaryNames = new string[count];
        InitPrimaryNames();
        // Passing false stores primary names, so IsIgnorable and IsChartEx only match primary
        // spellings; an alternate name that differs must go through ToPrimaryName first.
        ignorableNames.Add(GetPartName(OpenXmlNamespace.WordprocessingCanvas, false));
        ignorableNames.Add(GetPartName(OpenXmlNamespace.DrawingMLIso29500, false));
        ignorableNames.Add(GetPartName(OpenXmlNamespace.W14Markup, false));
        ignorableNames.Add(GetPartName(OpenXmlNamespace.WordprocessingGroup, false));
        ignorableNames.Add(GetPartName(OpenXmlNamespace.WordprocessingInk, false));
        ignorableNames.Add(GetPartName(OpenXmlNamespace.WordrocessingShape, false));
        ignorableNames.Add(GetPartName(OpenXmlNamespace.MarkupCompatibility, false));
        chartExNames.Add(GetPartName(OpenXmlNamespace.DrawingMLChartEx, false));
        chartExNames.Add(GetPartName(OpenXmlNamespace.DrawingMLChartEx1, false));
        chartExNames.Add(GetPartName(OpenXmlNamespace.DrawingMLChartEx2, false));
        chartExNames.Add(GetPartName(OpenXmlNamespace.DrawingMLChartEx3, false));
        chartExNames.Add(GetPartName(OpenXmlNamespace.DrawingMLChartEx4, false));
        chartExNames.Add(GetPartName(OpenXmlNamespace.DrawingMLChartEx5, false));
        signatureNames.Add(StringTable.cgza(1246923731));
        signatureNames.Add(StringTable.cgza(1246923703));
        signatureNames.Add(StringTable.cgza(1246923649));
        signatureNames.Add(StringTable.cgza(1246923613));
    }

    internal static bool IsIgnorable(string name)
    {
        return ignorableNames.Contains(name);
    }

    internal static bool IsChartEx(string name)
    {
        return chartExNames.Contains(name);
    }

    /// <summary>
    /// The last signature entry uses the same string key as primaryNames[27], so that namespace's
    /// primary name passes this check while its alternate name, which uses a different key, does
    /// not.
    /// </summary>
    internal static bool IsSignature(string name)
    {
        return signatureNames.Contains(name);
    }

    private string GetName(OpenXmlNamespace ns)
    {
        return GetPartName(ns, useAlternateNames);
    }

    /// <summary>
    /// Indexes the chosen table by the enum's integer value; a value outside the array range throws
    /// IndexOutOfRangeException.
    /// </summary>
    internal static string GetPartName(OpenXmlNamespace ns, bool useAlternate)
    {
        return (useAlternate ? alternateNames : primaryNames)[(int)ns];
    }

    /// <summary>
    /// Linear search of the alternate table; the first matching index wins and its primary name is
    /// returned, while an unknown name comes back unchanged. Indices whose two entries use the same
    /// key, such as 2 and 3, map to themselves.
    /// </summary>
    internal static string ToPrimaryName(string name)
    {
        for (int i = 0; i < alternateNames.Length; i++)
        {
            if (alternateNames[i] == name)
            {
                return primaryNames[i];
            }
        }
        return name;
    }

    /// <summary>
    /// Mirror of ToPrimaryName: searches the primary table and returns the alternate name at the
    /// first matching index, or the input if nothing matches.
    /// </summary>
    internal static string ToAlternateName(string name)
    {
        for (int i = 0; i < primaryNames.Length; i++)
        {
            if (primaryNames[i] == name)
            {
                return alternateNames[i];
            }
        }
        return name;
    }

    /// <summary>
    /// This accessor and every one below it returns a single namespace's name from the table this
    /// instance selected.
    /// </summary>
    internal string RelationshipsName()
    {
        return this.GetName(OpenXmlNamespace.Relationships);
    }

    internal string MainName()
    {
        return this.GetName(OpenXmlNamespace.Main);
    }

    internal string WmlBetaName()
    {
        return this.GetName(OpenXmlNamespace.WmlBeta);
    }

    internal string SchemaLibraryName()
    {
        return this.GetName(OpenXmlNamespace.SchemaLibrary);
    }

    internal string CustomXmlName()
    {
        return this.GetName(OpenXmlNamespace.CustomXml);
    }

    internal string DrawingMLName()
    {
        return this.GetName(OpenXmlNamespace.DrawingML);
    }

    internal string DrawingMLMainName()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLMain);
    }

    internal string DrawingMLPictureName()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLPicture);
    }

    internal string DrawingMLDiagramName()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLDiagram);
    }

    internal string DrawingMLChartName()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLChart);
    }

    internal string DrawingMLLockedCanvasName()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLLockedCanvas);
    }

    internal string ActiveXName()
    {
        return this.GetName(OpenXmlNamespace.ActiveX);
    }

    internal string DigitalSignatureName()
    {
        return this.GetName(OpenXmlNamespace.DigitalSignature);
    }

    internal string MicrosoftDigitalSignatureName()
    {
        return this.GetName(OpenXmlNamespace.MicrosoftDigitalSignature);
    }

    internal string MarkupCompatibilityName()
    {
        return this.GetName(OpenXmlNamespace.MarkupCompatibility);
    }

    internal string WordprocessingCanvasName()
    {
        return this.GetName(OpenXmlNamespace.WordprocessingCanvas);
    }

    internal string DrawingMLIso29500Name()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLIso29500);
    }

    internal string WordprocessingGroupName()
    {
        return this.GetName(OpenXmlNamespace.WordprocessingGroup);
    }

    internal string WordprocessingInkName()
    {
        return this.GetName(OpenXmlNamespace.WordprocessingInk);
    }

    internal string WordrocessingShapeName()
    {
        return this.GetName(OpenXmlNamespace.WordrocessingShape);
    }

    internal string MathName()
    {
        return this.GetName(OpenXmlNamespace.Math);
    }

    internal string W14MarkupName()
    {
        return this.GetName(OpenXmlNamespace.W14Markup);
    }

    internal string W15MarkupName()
    {
        return this.GetName(OpenXmlNamespace.W15Markup);
    }

    internal string DrawingMLChartEx0Name()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLChartEx);
    }

    internal string DrawingMLChartEx1Name()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLChartEx1);
    }

    internal string DrawingMLChartEx2Name()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLChartEx2);
    }

    internal string DrawingMLChartEx3Name()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLChartEx3);
    }

    internal string DrawingMLChartEx4Name()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLChartEx4);
    }

    internal string DrawingMLChartEx5Name()
    {
        return this.GetName(OpenXmlNamespace.DrawingMLChartEx5);
    }

    internal string W16SymexName()
    {
        return this.GetName(OpenXmlNamespace.W16Symex);
    }

    internal string W16CidName()
    {
        return this.GetName(OpenXmlNamespace.W16Cid);
    }

    internal string W16MarkupName()
    {
        return this.GetName(OpenXmlNamespace.W16Markup);
    }

    internal string W16CexName()
    {
        return this.GetName(OpenXmlNamespace.W16Cex);
    }

    internal string W16SdtdhName()
    {
        return this.GetName(OpenXmlNamespace.W16Sdtdh);
    }

    internal string CommentReactionName()
    {
        return this.GetName(OpenXmlNamespace.CommentReaction);
    }

    /// <summary>
    /// Assignments are not in index order (26 and 27 follow 13, and 24 and 25 are interleaved with
    /// 21 to 23), but every index from 0 to 40 is set exactly once.
    /// </summary>
    private static void InitPrimaryNames()
    {
        primaryNames[0] = StringTable.cgza(1246923548);
        primaryNames[1] = StringTable.cgza(1246923466);
        primaryNames[2] = StringTable.cgza(1246923407);
        primaryNames[3] = StringTable.cgza(1246923348);
        primaryNames[4] = StringTable.cgza(1246923284);
        primaryNames[5] = StringTable.cgza(1246923214);
        primaryNames[6] = StringTable.cgza(1246923129);
        primaryNames[7] = StringTable.cgza(1246923077);
        primaryNames[8] = StringTable.cgza(1246923014);
        primaryNames[9] = StringTable.cgza(1246922951);
        primaryNames[10] = StringTable.cgza(1246922882);
        primaryNames[11] = StringTable.cgza(1246922822);
        primaryNames[12] = StringTable.cgza(1246922767);
        primaryNames[13] = StringTable.cgza(1246924736);
        primaryNames[26] = StringTable.cgza(1246924682);
        // Same key as the last signature entry added in the static constructor.
        primaryNames[27] = StringTable.cgza(1246923613);
        primaryNames[14] = StringTable.cgza(1246924622);
        primaryNames[15] = StringTable.cgza(1246924556);
        primaryNames[16] = StringTable.cgza(1246924475);
        primaryNames[17] = StringTable.cgza(1246924401);
        primaryNames[18] = StringTable.cgza(1246924329);
        primaryNames[19] = StringTable.cgza(1246924259);
        primaryNames[20] = StringTable.cgza(1246924187);
        primaryNames[24] = StringTable.cgza(1246924128);
        primaryNames[21] = StringTable.cgza(1246924065);
        primaryNames[25] = StringTable.cgza(1246924014);
        primaryNames[22] = StringTable.cgza(1246923949);
        primaryNames[23] = StringTable.cgza(1246923864);
        primaryNames[28] = StringTable.cgza(1246923792);
        primaryNames[29] = StringTable.cgza(1246921681);
        primaryNames[30] = StringTable.cgza(1246921622);
        primaryNames[31] = StringTable.cgza(1246921545);
        primaryNames[32] = StringTable.cgza(1246921486);
        primaryNames[33] = StringTable.cgza(1246921410);
        primaryNames[34] = StringTable.cgza(1246921350);
        primaryNames[35] = StringTable.cgza(1246921285);
        primaryNames[36] = StringTable.cgza(1246921222);
        primaryNames[37] = StringTable.cgza(1246921155);
        primaryNames[38] = StringTable.cgza(1246921100);
        primaryNames[39] = StringTable.cgza(1246921029);
        primaryNames[40] = StringTable.cgza(1246920965);
    }

    /// <summary>
    /// Indices 2, 3 and 11 through 40, except 26 and 27, use the same keys as the primary table, so
    /// the two tables differ only at 0, 1, 4 through 10, 26 and 27.
    /// </summary>
    private static void InitAlternateNames()
    {
        alternateNames[0] = StringTable.cgza(1246920891);
        alternateNames[1] = StringTable.cgza(1246920837);
        alternateNames[2] = StringTable.cgza(1246923407);
        alternateNames[3] = StringTable.cgza(1246923348);
        alternateNames[4] = StringTable.cgza(1246920782);
        alternateNames[5] = StringTable.cgza(1246920724);
        alternateNames[6] = StringTable.cgza(1246922699);
        alternateNames[7] = StringTable.cgza(1246922651);
        alternateNames[8] = StringTable.cgza(1246922600);
        alternateNames[9] = StringTable.cgza(1246922557);
        alternateNames[10] = StringTable.cgza(1246922508);
        alternateNames[11] = StringTable.cgza(1246922822);
        alternateNames[12] = StringTable.cgza(1246922767);
        alternateNames[13] = StringTable.cgza(1246924736);
        alternateNames[26] = StringTable.cgza(1246922452);
        alternateNames[27] = StringTable.cgza(1246922396);
        alternateNames[14] = StringTable.cgza(1246924622);
        alternateNames[15] = StringTable.cgza(1246924556);
        alternateNames[16] = StringTable.cgza(1246924475);
        alternateNames[17] = StringTable.cgza(1246924401);
        alternateNames[18] = StringTable.cgza(1246924329);
        alternateNames[19] = StringTable.cgza(1246924259);
        alternateNames[20] = StringTable.cgza(1246924187);
        alternateNames[24] = StringTable.cgza(1246924128);
        alternateNames[21] = StringTable.cgza(1246924065);
        alternateNames[25] = StringTable.cgza(1246924014);
        alternateNames[22] = StringTable.cgza(1246923949);
        alternateNames[23] = StringTable.cgza(1246923864);
        alternateNames[28] = StringTable.cgza(1246923792);
        alternateNames[29] = StringTable.cgza(1246921681);
        alternateNames[30] = StringTable.cgza(1246921622);
        alternateNames[31] = StringTable.cgza(1246921545);
        alternateNames[32] = StringTable.cgza(1246921486);
        alternateNames[33] = StringTable.cgza(1246921410);
        alternateNames[34] = StringTable.cgza(1246921350);
        alternateNames[35] = StringTable.cgza(1246921285);
        alternateNames[36] = StringTable.cgza(1246921222);
        alternateNames[37] = StringTable.cgza(1246921155);
        alternateNames[38] = StringTable.cgza(1246921100);
        alternateNames[39] = StringTable.cgza(1246921029);
        alternateNames[40] = StringTable.cgza(1246920965);
    }
}
