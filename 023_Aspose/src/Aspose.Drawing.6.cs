/*
 * Assigns positional joining forms to a run of glyphs and then resolves their glyph indices
 * through the font's substitution lookups. AssignJoiningForms sets each glyph's form from whether
 * it and its neighbours can join, then hands the list to ApplyChainSubstitutions, which calls
 * FindSubstitution at each position. FindSubstitution walks the lookups of one fixed feature tag
 * and either writes substituted indices straight into the glyphs or returns a ligature for the
 * caller to merge. Glyphs without an index are resolved on demand by ResolveGlyph, which tries the
 * lookups of the feature tied to the glyph's form; all lookups come from the default language of
 * one script record.
 */
using System.Collections.Generic;

internal sealed partial class ContextualShaper
{
    /// <summary>
    /// Returns true only when ScriptDetector classifies the text's script as Arabic.
    /// </summary>
    public static bool IsFeatureTag(string text)
    {
        return ScriptDetector.ScriptOf(text) == ScriptDetector.ScriptCode.Arabic;
    }

    /// <summary>
    /// Sets a form on every glyph, then runs the context substitutions. A glyph joins forward when
    /// it can join its next neighbour and that neighbour can join back, and joins backward in the
    /// same way with its previous neighbour; both together give Medial, and one alone gives Initial
    /// or Final. For example, three glyphs that all join both ways become Initial, Medial, Final.
    /// An empty list sets nothing.
    /// </summary>
    public static void AssignJoiningForms(List<Glyph> glyphs, DocumentHost host)
    {
        for (int h = 0; h < glyphs.Count; h++)
        {
            Glyph item = glyphs[h];
            // A lone glyph has no neighbours, so it is always Isolated.
            if (glyphs.Count == 1)
            {
                item.SetForm(FormKind.Isolated);
                continue;
            }

            // The first glyph can only join forward, so it ends up Initial or Isolated.
            if (h == 0)
            {
                bool flag = CodePointClassifier.CanJoinNext(item.GetCodePoint()) && CodePointClassifier.CanJoinPrevious(glyphs[h + 1].GetCodePoint());
                item.SetForm(flag ? FormKind.Initial : FormKind.Isolated);
            }
            else if (h == glyphs.Count - 1)
            {
                // The last glyph can only join backward: it must accept a previous join and the
                // glyph before it must accept a next join.
                bool flag2 = CodePointClassifier.CanJoinPrevious(item.GetCodePoint()) && CodePointClassifier.CanJoinNext(glyphs[h - 1].GetCodePoint());
                item.SetForm(flag2 ? FormKind.Final : FormKind.Isolated);
            }
            else
            {
                bool flag3 = CodePointClassifier.CanJoinNext(item.GetCodePoint()) && CodePointClassifier.CanJoinPrevious(glyphs[h + 1].GetCodePoint());
                bool flag4 = CodePointClassifier.CanJoinPrevious(item.GetCodePoint()) && CodePointClassifier.CanJoinNext(glyphs[h - 1].GetCodePoint());
                if (flag3 && flag4)
                {
                    item.SetForm(FormKind.Medial);
                }
                else if (flag3)
                {
                    item.SetForm(FormKind.Initial);
                }
                else if (flag4)
                {
                    item.SetForm(FormKind.Final);
                }
                else
                {
                    item.SetForm(FormKind.Isolated);
                }
            }
        }

        // Runs after every form is set, because ResolveGlyph uses the form to pick form-specific
        // lookups for glyphs that have no index yet.
        ApplyChainSubstitutions(glyphs, host);
    }

    /// <summary>
    /// Returns the glyph's own index when one is already set. Otherwise, for Initial, Medial or
    /// Final glyphs, it maps the code point through the host's character map and tries each lookup
    /// of that form's feature in order, returning the first single substitution found. Isolated
    /// glyphs, glyphs without a form and glyphs no lookup covers get fallback; callers in this
    /// class pass 0.
    /// </summary>
    public static int ResolveGlyph(int fallback, Glyph glyph, DocumentHost host)
    {
        int? num = glyph.GetGlyphIndex();
        if (num.HasValue)
        {
            return glyph.GetGlyphIndex().Value;
        }

        FormKind? form = glyph.GetForm();
        if (form.HasValue && form.Value != FormKind.Isolated)
        {
            foreach (OperationDispatcher item in GetFormLookups(host, glyph.GetForm().Value))
            {
                int? num2 = ApplySingleSubstitution(item, host.GetCharacterMap().ToCharCode(glyph.GetCodePoint()));
                if (num2.HasValue)
                {
                    return num2.Value;
                }
            }
        }

        return fallback;
    }

    /// <summary>
    /// Only a two-glyph ligature returns a single index with consumed 2. The pair is then merged
    /// into the first glyph and the second is removed. The merged glyph is then checked again
    /// with its new neighbour.
    /// </summary>
    private static void ApplyChainSubstitutions(List<Glyph> glyphs, DocumentHost host)
    {
        // glyphs.Count is re-read on each pass because a merge shrinks the list.
        for (int h = 0; h < glyphs.Count; h++)
        {
            int t;
            int[] array = FindSubstitution(h, glyphs, host, out t);
            if (array.Length == 1 && t == 2)
            {
                glyphs[h].SetGlyphIndex(array[0]);
                glyphs.RemoveAt(h + 1);
                // Cancels the loop's increment, so the merged glyph at h is tried again with what
                // used to sit at h+2.
                h--;
                continue;
            }

            // Any other non-empty result is written to consecutive glyphs starting at h. An empty
            // result changes nothing here, because chain and pair matches have already written
            // their indices inside FindSubstitution.
            for (int j = 0; j < array.Length; j++)
            {
                glyphs[h + j].SetGlyphIndex(array[j]);
            }
        }
    }

    /// <summary>
    /// Tries every subtable of every context lookup at one position. Chain and pair subtables write
    /// their substitutes into the glyphs themselves and scanning goes on, so later subtables see
    /// the updated indices. A matching two-glyph ligature ends the search at once, sets consumed to
    /// 2 and returns its single glyph index. With no ligature, consumed stays 0 and an empty array
    /// is returned. Glyphs lacking an index are resolved with ResolveGlyph and fallback 0.
    /// </summary>
    private static int[] FindSubstitution(int position, List<Glyph> glyphs, DocumentHost host, out int consumed)
    {
        consumed = 0;
        foreach (OperationDispatcher item in GetContextLookups(host))
        {
            if (item?.GetItems() == null || item.GetItems().Count <= 0)
            {
                continue;
            }

            foreach (Command item2 in item.GetItems())
            {
                CloseCommand ligatureSubtable = item2 as CloseCommand;
                if (ligatureSubtable == null)
                {
                    HflexCommand chainSubtable = item2 as HflexCommand;
                    if (chainSubtable != null)
                    {
                        // Only chain rules with one lookup record per input coverage, at least one
                        // input glyph, enough glyphs from position onward for all inputs, enough
                        // glyphs before position for the backtrack, and no lookahead are handled;
                        // any other rule is skipped.
                        if (chainSubtable.GetInputGlyphs().Count != chainSubtable.GetRecordCount() || chainSubtable.GetInputGlyphs().Count < 1 || chainSubtable.GetInputGlyphs().Count + position > glyphs.Count || chainSubtable.GetBacktrackGlyphs().Count > position || chainSubtable.GetLookaheadGlyphs().Count != 0)
                        {
                            continue;
                        }

                        // Collects substitutes so that glyphs change only when every input and
                        // backtrack check passes.
                        int[] array = new int[chainSubtable.GetInputGlyphs().Count];
                        bool flag = true;
                        // Input coverages and records are used in reverse: glyph position+j is
                        // checked against coverage Count-1-j. With three inputs, the glyph at
                        // position uses coverage 2 and the glyph at position+2 uses coverage 0.
                        // The loop stops at the first glyph that is not covered or whose lookup
                        // gives no substitute.
                        for (int j = 0; j < chainSubtable.GetInputGlyphs().Count && flag; j++)
                        {
                            flag = false;
                            Glyph inputGlyph = glyphs[position + j];
                            int? num2 = inputGlyph.GetGlyphIndex();
                            int num3 = (num2.HasValue ? num2.GetValueOrDefault() : ResolveGlyph(0, inputGlyph, host));
                            int num4 = chainSubtable.GetInputGlyphs().Count - 1 - j;
                            if (!chainSubtable.GetInputGlyphs()[num4].ContainsCode(new CodePoint(num3)))
                            {
                                continue;
                            }

                            int? num5 = ApplyLookupAt(host, chainSubtable.GetRecords()[num4].GetLookupIndex(), num3);
                            if (num5.HasValue)
                            {
                                array[j] = num5.Value;
                                flag = true;
                            }
                        }

                        // Backtrack coverage k is matched against the glyph k+1 places before
                        // position. With no backtrack coverages, the flag left by the input loop
                        // stands.
                        for (int k = 0; k < chainSubtable.GetBacktrackGlyphs().Count && flag; k++)
                        {
                            flag = false;
                            Glyph backtrackGlyph = glyphs[position - 1 - k];
                            int? num6 = backtrackGlyph.GetGlyphIndex();
                            int num7 = (num6.HasValue ? num6.GetValueOrDefault() : ResolveGlyph(0, backtrackGlyph, host));
                            if (chainSubtable.GetBacktrackGlyphs()[k].ContainsCode(new CodePoint(num7)))
                            {
                                flag = true;
                            }
                        }

                        if (!flag)
                        {
                            continue;
                        }

                        // All checks passed, so the substitutes are written in place; the array
                        // later returned to the caller is not affected by this rule.
                        for (int l = 0; l < array.Length; l++)
                        {
                            glyphs[position + l].SetGlyphIndex(array[l]);
                        }

                        continue;
                    }

                    CubicCommand pairContext = item2 as CubicCommand;
                    if (pairContext != null)
                    {
                        // Pair rules need exactly two coverages, two records and a glyph after
                        // position.
                        if (pairContext.GetCoverages().Count != 2 || pairContext.LookupRecords.Count != 2 || position + 1 >= glyphs.Count)
                        {
                            continue;
                        }

                        Glyph firstGlyph = glyphs[position];
                        Glyph secondGlyph = glyphs[position + 1];
                        int? num8 = firstGlyph.GetGlyphIndex();
                        int num9 = (num8.HasValue ? num8.GetValueOrDefault() : ResolveGlyph(0, firstGlyph, host));
                        int? num10 = secondGlyph.GetGlyphIndex();
                        int num11 = (num10.HasValue ? num10.GetValueOrDefault() : ResolveGlyph(0, secondGlyph, host));
                        // Coverages and records are reversed here as well: the first glyph must be
                        // in coverage 1 and the second in coverage 0.
                        if (!pairContext.GetCoverages()[1].ContainsCode(new CodePoint(num9)) || !pairContext.GetCoverages()[0].ContainsCode(new CodePoint(num11)))
                        {
                            continue;
                        }

                        int? num12 = ApplyLookupAt(host, pairContext.LookupRecords[1].GetLookupIndex(), num9);
                        int? num13 = ApplyLookupAt(host, pairContext.LookupRecords[0].GetLookupIndex(), num11);
                        // The glyphs change only when both lookups produce a substitute.
                        if (num12.HasValue && num13.HasValue)
                        {
                            firstGlyph.SetGlyphIndex(num12.Value);
                            secondGlyph.SetGlyphIndex(num13.Value);
                        }

                        continue;
                    }
                    continue;
                }

                // A ligature needs a coverage table and a following glyph.
                if (ligatureSubtable.GetCoverage() == null || position + 1 >= glyphs.Count)
                {
                    continue;
                }

                Glyph currentGlyph = glyphs[position];
                Glyph nextGlyph = glyphs[position + 1];
                int? num = currentGlyph.GetGlyphIndex();
                int num15 = (num.HasValue ? num.GetValueOrDefault() : ResolveGlyph(0, currentGlyph, host));
                int? num16 = nextGlyph.GetGlyphIndex();
                int num17 = (num16.HasValue ? num16.GetValueOrDefault() : ResolveGlyph(0, nextGlyph, host));
                // The coverage is searched with the following glyph's index, and the matching
                // ligature set is then checked for a ligature whose single listed component equals
                // the current glyph, so the pair is keyed on the second glyph. A negative index
                // means the following glyph is not covered.
                int num18 = ligatureSubtable.GetCoverage().GetGlyphIndex(new CodePoint(num17));
                if (num18 < 0)
                {
                    continue;
                }

                foreach (Ligature ligature in ligatureSubtable[num18].GetLigatures())
                {
                    if (ligature.GetComponentCount() != 2 || ligature.GetComponents().Length != 1 || ligature.GetComponents()[0] != num15)
                    {
                        continue;
                    }

                    // Only a ligature glyph given as a CodePoint yields a result; otherwise the
                    // next ligature is tried.
                    CodePoint rc = ligature.GetLigatureGlyph() as CodePoint;
                    if (rc != null)
                    {
                        consumed = ligature.GetComponentCount();
                        return new int[1] { rc.GetValue() };
                    }
                }
            }
        }

        return new int[0];
    }

    /// <summary>
    /// Fetches a lookup by index from the font's substitution table and applies it as a single
    /// substitution. When host is not a FontContext2, or the table or its lookups are missing, the
    /// lookup is null and so is the result.
    /// </summary>
    private static int? ApplyLookupAt(DocumentHost host, ushort lookupIndex, int glyph)
    {
        return ApplySingleSubstitution((host as FontContext2)?.GetFont().GetSubstitutionTable()?.GetLookups()?[lookupIndex], new CodePoint(glyph));
    }

    /// <summary>
    /// Only the lookup's first subtable is examined. Returns null when the lookup is null or empty,
    /// when the code is not covered, or when the subtable is none of the three handled kinds.
    /// </summary>
    private static int? ApplySingleSubstitution(OperationDispatcher lookup, CharCode code)
    {
        if (lookup?.GetItems() != null && lookup.GetItems().Count > 0)
        {
            Command h = lookup.GetItems()[0];
            LineCommand deltaSubtable = h as LineCommand;
            if (deltaSubtable != null)
            {
                // The delta form needs a numeric CodePoint; other CharCode kinds get no result
                // here.
                CodePoint rc = code as CodePoint;
                if (rc != null && deltaSubtable?.GetCoverage() != null && deltaSubtable.GetCoverage().ContainsCode(code))
                {
                    // Adds the delta and keeps the low 16 bits, since + binds tighter than &: code
                    // 65530 with delta 10 gives 65540 & 0xFFFF = 4.
                    return rc.GetValue() + deltaSubtable.GetDelta() & 0xFFFF;
                }
            }
            else
            {
                PartialLineCommand listSubtable = h as PartialLineCommand;
                if (listSubtable != null)
                {
                    if (listSubtable?.GetCoverage() == null || listSubtable?.GetSubstitutes() == null)
                    {
                        return null;
                    }

                    // The coverage position indexes the substitutes array; a position outside it
                    // yields null rather than an exception.
                    int num = listSubtable.GetCoverage().GetGlyphIndex(code);
                    if (num < 0 || num >= listSubtable.GetSubstitutes().Length)
                    {
                        return null;
                    }

                    return listSubtable.GetSubstitutes()[num];
                }

                HintCommand sequenceSubtable = h as HintCommand;
                if (sequenceSubtable?.GetCoverage() != null)
                {
                    int num2 = sequenceSubtable.GetCoverage().GetGlyphIndex(code);
                    GlyphSequence[] array = sequenceSubtable.GetSequences();
                    if (num2 >= 0 && num2 < array.Length)
                    {
                        GlyphSequence sequence = array[num2];
                        // A sequence maps to one glyph only when it holds exactly one glyph;
                        // longer or empty sequences give null.
                        if (sequence.GetLength() == 1)
                        {
                            return sequence.GetGlyphs()[0];
                        }
                    }
                }
            }
        }

        return null;
    }

    private static IEnumerable<OperationDispatcher> GetFormLookups(DocumentHost host, FormKind form)
    {
        // Isolated and any other form have no tag, so they get an empty list.
        string text = GetFeatureTag(form);
        if (text == null)
        {
            return new OperationDispatcher[0];
        }

        return GetFeatureLookups(host, text);
    }

    /// <summary>
    /// All context rules come from a single fixed feature tag.
    /// </summary>
    private static IEnumerable<OperationDispatcher> GetContextLookups(DocumentHost host)
    {
        return GetFeatureLookups(host, ResourceCache.Lookup(596870029));
    }

    /// <summary>
    /// Collects the lookups of every feature under the default language of one fixed script record
    /// whose tag equals tag. Features are visited in the language's index order and their lookups
    /// appended in their own order, so callers that stop at the first hit prefer earlier features.
    /// A lookup shared by two matching features appears twice. A host that is not a FontContext2,
    /// or a table without features or lookups, yields an empty list.
    /// </summary>
    private static IEnumerable<OperationDispatcher> GetFeatureLookups(DocumentHost host, string tag)
    {
        List<OperationDispatcher> list = new List<OperationDispatcher>();
        if (!(host is FontContext2 context))
        {
            return list;
        }

        SubstitutionTable table = context.GetFont().GetSubstitutionTable();
        if (table?.GetFeatures() == null || table?.GetLookups() == null)
        {
            return list;
        }

        ScriptRecord script = table.GetScripts()[ResourceCache.Lookup(596870128)];
        if (script?.GetDefaultLanguage()?.GetFeatureIndices() == null)
        {
            return list;
        }

        foreach (ushort item in script.GetDefaultLanguage().GetFeatureIndices())
        {
            FeatureRecord feature = table.GetFeatures()[item];
            if (((TaggedRecord)feature)?.GetTag() != tag)
            {
                continue;
            }

            foreach (ushort item2 in feature.GetLookupIndices())
            {
                list.Add(table.GetLookups()[item2]);
            }
        }

        return list;
    }

    /// <summary>
    /// Maps each positional form to its feature tag string; Isolated maps to null.
    /// </summary>
    private static string GetFeatureTag(FormKind form)
    {
        return form switch
        {
            FormKind.Initial => ResourceCache.Lookup(596870119),
            FormKind.Medial => ResourceCache.Lookup(596870122),
            FormKind.Final => ResourceCache.Lookup(596870097),
            _ => null,
        };
    }
}
