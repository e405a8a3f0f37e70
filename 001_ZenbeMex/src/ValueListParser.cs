/*
 * Parses a value list into an EmbeddedFontList. The list is split at Placeholder values, and each
 * piece becomes one EmbeddedFont, either from a single field holding names or from quoted text
 * with an optional format field. Pieces that do not parse are dropped. A RuleEntry is produced
 * only when parsing starts at index 0 and yields at least one font.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class ValueListParser : FormulaEvaluatorBase {
    internal ValueListParser() : base(StringTable.cgza(1247103169), false, null) {
    }

    /// <summary>
    /// Only start 0 is handled. It consumes the whole list on success; on failure, or for any other
    /// start, it consumes nothing and returns null.
    /// </summary>
    internal override PropertyValue Evaluate(DecorationSet values, int start, bool important, bool relaxed, out int consumed) {
        if (start == 0) {
            MergeResult result = Evaluate(values, relaxed);
            if (result != null) {
                consumed = values.dkzk();
                return new RuleEntry(dmeg(), result, important);
            }
        }
        consumed = 0;
        return null;
    }

    protected override MergeResult Evaluate(DecorationSet values, bool relaxed) {
        List<EmbeddedFont> fonts = new List<EmbeddedFont>();
        int start = 0;
        // Runs one step past the last index so the final piece is flushed even without a trailing
        // separator. For example, with a separator at index 2 of four values, the pieces 0 to 1
        // and 3 are parsed.
        for (int i = 0; i < values.dkzk() + 1; i++) {
            if (i >= values.dkzk() || values[i].MatchesValue(Value2.Placeholder)) {
                int count = i - start;
                // Empty pieces, from adjacent separators or separators at either end, are skipped.
                if (count > 0) {
                    EmbeddedFont font = ParseFont(values.dkzj(start, count));
                    if (font != null) {
                        fonts.Add(font);
                    }
                }
                start = i + 1;
            }
        }
        // When no font is usable, the result is null instead of an empty list.
        if (fonts.Count <= 0) {
            return null;
        }
        return new EmbeddedFontList(fonts);
    }

    static EmbeddedFont ParseFont(DecorationSet values) {
        if (values.dkzk() == 0) {
            return null;
        }
        Value2 first = values[0];
        FieldCode2 formatField;
        // A field piece must stand alone, must have the expected name from StringTable and at
        // least one argument, and its joined names must pass dwlf.
        if (first.GetKind() == ValueKind4.ezke) {
            if (values.dkzk() > 1) {
                return null;
            }
            FieldCode2 field = (FieldCode2)first;
            if (field.dvro() != StringTable.cgza(1247604777) || field.dvrp().dkzk() < 1) {
                return null;
            }
            string name = JoinNames(field.dvrp());
            if (!StringHelper.dwlf(name)) {
                return null;
            }
            return EmbeddedFont.acly(name);
        }
        // A quoted-text piece uses its text as the source. The kind stays 0 unless exactly two
        // values are present.
        if (first.GetKind() == ValueKind4.ezkb) {
            ndk kind = 0;
            string source = ((QuotedText)first).Text();
            if (!StringHelper.dwlf(source)) {
                return null;
            }
            if (values.dkzk() == 2) {
                formatField = values[1] as FieldCode2;
                // The second value must be a FieldCode2 with the expected name and exactly one
                // argument whose key is a string that passes dwlf; otherwise the whole piece is
                // rejected.
                if (formatField == null || formatField.dvro() != StringTable.cgza(1247652728) || formatField.dvrp().dkzk() != 1) {
                    return null;
                }
                string format = formatField.dvrp()[0].GetKey() as string;
                if (!StringHelper.dwlf(format)) {
                    return null;
                }
                kind = ParseFontKind(format);
            }
            return EmbeddedFont.acly(source, kind);
        }
        return null;
    }

    /// <summary>
    /// A single value of kind ezka or eyzt gives its key directly. Otherwise every value must be
    /// eyzt, and their keys are joined with single spaces, so A, B and C give "A B C". Any other
    /// kind gives null.
    /// </summary>
    static string JoinNames(DecorationSet values) {
        ValueKind4 kind = values[0].GetKind();
        if (values.dkzk() == 1) {
            if (kind == ValueKind4.ezka || kind == ValueKind4.eyzt) {
                return (string)values[0].GetKey();
            }
        }
        if (kind == ValueKind4.eyzt) {
            StringBuilder builder = new StringBuilder();
            foreach (Value2 value in values) {
                if (value.GetKind() != ValueKind4.eyzt) {
                    return null;
                }
                if (builder.Length > 0) {
                    builder.Append(' ');
                }
                builder.Append((string)value.GetKey());
            }
            return builder.ToString();
        }
        return null;
    }

    static ndk ParseFontKind(string format) {
        // Matching ignores surrounding whitespace and letter case; an unknown format gives
        // default(ndk).
        string key = format.Trim().ToLowerInvariant();
        if (key == StringTable.cgza(1247208715)) {
            return ndk.efdv;
        }
        if (key == StringTable.cgza(1247609298)) {
            return ndk.efdr;
        }
        if (key == StringTable.cgza(1247609313)) {
            return ndk.efds;
        }
        if (key == StringTable.cgza(1247609274)) {
            return ndk.efdw;
        }
        if (key == StringTable.cgza(1247208977)) {
            return ndk.efdu;
        }
        if (key == StringTable.cgza(1247609270)) {
            return ndk.efdq;
        }
        if (key == StringTable.cgza(1247036580)) {
            return ndk.efdt;
        }
        return default(ndk);
    }
}
