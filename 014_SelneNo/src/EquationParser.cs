/*
 * Computes the numeric value of each equation among a shape's children. Space-separated values
 * from the formula string replace ?fN, and the object range's width, height, top and bottom
 * replace w, h, t and b. A formula that still holds $ or ?f is left unevaluated. A second pass
 * puts in the values of referenced equations and evaluates any formula that became complete.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
/// Evaluates the equations of draw shapes
/// </summary>
internal static class EquationParser
{
    public static List<OdEquation> ParseEquations(List<OdObject> shapes, string formula, RectangleF objectRange)
    {
        List<OdEquation> equations = new List<OdEquation>();
        string[] strDefaults = formula.Split(' ');

        var defaults = new float[strDefaults.Length];

        int index = 0;
        foreach (string strDef in strDefaults)
        {
            // The parse result is ignored, so a bad or empty token, such as one from two spaces in
            // a row, still takes its slot and keeps ?fN matched to the Nth token.
            FloatParser.TryParse(strDef, out defaults[index++]);
        }
        for (int i = 0; i < shapes.Count; i++)
        {
            OdEquation equationElement = shapes[i] as OdEquation;
            if (equationElement == null)
                continue;

            equations.Add(equationElement);
        }

        foreach (OdEquation equation in equations)
        {
            equation.Formula = equation.Formula.Replace("w", objectRange.Width.ToString(FloatParser.InvariantCulture));
            equation.Formula = equation.Formula.Replace("h", objectRange.Height.ToString(FloatParser.InvariantCulture));
            equation.Formula = equation.Formula.Replace("t", objectRange.Top.ToString(FloatParser.InvariantCulture));
            equation.Formula = equation.Formula.Replace("b", objectRange.Bottom.ToString(FloatParser.InvariantCulture));
            for (int i = 0; i < defaults.Length; i++)
            {
                equation.Formula = equation.Formula.Replace("?f" + i, defaults[i].ToString(FloatParser.InvariantCulture));
            }
            // Skipping keeps the substitutions made so far in the formula for the second pass.
            if (equation.Formula.IndexOf("$", StringComparison.Ordinal) > -1 ||
                equation.Formula.IndexOf("?f", StringComparison.Ordinal) > -1) continue;
            string parseFormula = equation.Formula;
            try
            {
                equation.Value = (float)FormulaEvaluator.Evaluate(parseFormula);
            }
            catch (Exception ex)
            {
                TraceHub.TraceInfo("error parsing formula: " + parseFormula + " Message: " + ex.Message, LogLevel.Error);
                // A formula that fails to evaluate is logged and yields 0 rather than stopping the
                // other equations.
                equation.Value = 0;
            }
            equation.Formula = parseFormula;
        }

        foreach (OdEquation equation in equations)
        {
            for (int i = equations.Count - 1; i >= 0; i--)
            {
                // Each reference takes the Value its target holds at this moment, so a target
                // evaluated earlier in this pass gives its new value, while a later one gives only
                // what the first pass set.
                if (equation.Formula.IndexOf("$" + i, StringComparison.Ordinal) <= -1) continue;
                equation.Formula = equation.Formula.Replace("/" + equations[i].Name, Math.Round(equations[i].Value, 10).ToString(StringDecoder.DecodeString(312534402) + new string('#', 20), FloatParser.InvariantCulture));
            }

            if (equation.Formula.IndexOf("$", StringComparison.Ordinal) > -1 ||
                equation.Formula.IndexOf("?f", StringComparison.Ordinal) > -1) continue;
            string parseFormula = equation.Formula;
            try
            {
                equation.Value = (float)FormulaEvaluator.Evaluate(parseFormula);
            }
            catch (Exception ex)
            {
                TraceHub.TraceInfo("error parsing formula: " + parseFormula + " Message: " + ex.Message, LogLevel.Error);
                equation.Value = 0;
            }
        }
        return equations;
    }
}
