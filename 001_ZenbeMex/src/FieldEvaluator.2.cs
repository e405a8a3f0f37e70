/*
 * Parses field code text with ContextBuilder3 and turns the parsed node into a result through
 * ResultFactory. The two Evaluate entry points differ only in the flag given to ReferenceRewriter.
 * The value path first normalises the code, parses it with a FieldOptionsReader, and keeps the
 * result only if it is a MeasureContext, paired with the options that reader gathered.
 */
using System;

using ZenbeMex;
using ZenbeMex.Fields;

internal static class FieldEvaluator {
    internal static FieldResult EvaluateFieldCode(FieldInput input, string code) {
        return Evaluate(input, code, new ReferenceRewriter(false));
    }
    internal static FieldResult EvaluateFieldObject(ZenbeMex.Fields.Field field, string code) {
        return Evaluate(new FieldInput(field), code, new ReferenceRewriter(true));
    }
    /// <summary>
    /// When parsing yields no node, the result is an empty TextAnnotation rather than null.
    /// </summary>
    private static FieldResult Evaluate(FieldInput input, string code, IStringMatcher matcher) {
        FieldNode6 node = ContextBuilder3.Parse(input, code, matcher);
        if (node == null) {
            return TextAnnotation.Empty();
        }
        return ResultFactory.Create(node);
    }
    internal static MeasureContext EvaluateFieldValue(FieldInput input, string code) {
        return EvaluateFieldValueText(input, code, true);
    }
    /// <summary>
    /// Returns null when evaluation gives no value; otherwise it casts the stored value back to
    /// MeasureContext.
    /// </summary>
    internal static MeasureContext EvaluateFieldValueText(FieldInput input, string code, bool strict) {
        FieldValue3 value = EvaluateFieldResult(input, code, strict);
        if (value == null) {
            return null;
        }
        return (MeasureContext)(object)value.GetValue();
    }
    internal static FieldValue3 EvaluateFieldResult(FieldInput input, string code, bool strict) {
        // The characters '=', U+0007, tab and CR become spaces before parsing, so "=A1\t" is
        // parsed as " A1 ".
        code = code.Replace('=', ' ').Replace('\u0007', ' ').Replace('\t', ' ').Replace('\r', ' ');
        FieldOptionsReader reader = new FieldOptionsReader(strict);
        FieldNode6 node = ContextBuilder3.Parse(input, code, reader);
        if (node == null) {
            return null;
        }
        // A result that is not a MeasureContext gives null; the options are read from the reader
        // only after parsing has filled them.
        MeasureContext result = (object)ResultFactory.Create(node) as MeasureContext;
        if (result == null) {
            return null;
        }
        return new FieldValue3(result, reader.GetOptions());
    }
}
