/*
 * Shared helpers for DrawingML readers. They emit data-loss or unexpected-content warnings, tagged
 * with the DrawingML source, through the field reader, and they map a kind name to a Counter
 * value.
 */
using ZenbeMex;
using System;

#pragma warning disable 1591

internal class DrawingMlHelper {
    public DrawingMlHelper() {
    }

    /// <summary>
    /// The warning is emitted before ReportFormattingLoss, so it reaches the reader first; the
    /// unexpected variant below follows the same order.
    /// </summary>
    protected static void FinishDataLossWarning(WordsFieldReader reader) {
        DrawingMlHelper.AddDataLossWarning(reader);
        reader.ReportFormattingLoss();
    }

    protected static void FinishUnexpectedWarning(WordsFieldReader reader) {
        DrawingMlHelper.AddUnexpectedWarning(reader);
        reader.ReportFormattingLoss();
    }

    private static void AddDataLossWarning(WordsFieldReader reader) {
        // The message takes a single argument, the reader's aavj value.
        reader.EmitWarning(WarningType.DataLoss, WarningSource.DrawingML, string.Format(StringTable.cgza(1247250238), (object)reader.aavj()));
    }

    protected static void AddUnexpectedWarning(WordsFieldReader reader) {
        reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.DrawingML, string.Format(StringTable.cgza(1247250186), (object)reader.aavj()));
    }

    protected static void AddUnexpectedValueWarning(WordsFieldReader reader, string value) {
        // Unlike AddUnexpectedWarning, the value placed in the message comes from the caller
        // rather than from the reader.
        reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.DrawingML, string.Format(StringTable.cgza(1247250140), (object)value));
    }

    /// <summary>
    /// Compares the value with each table string in turn using ordinal string equality, and the
    /// first match decides the result. A value that matches none of the twelve entries reaches the
    /// ArgumentException, so callers must pass only known names.
    /// </summary>
    protected static Counter ParseShapeKind(string value) {
        if (value == StringTable.cgza(1247158665))
            return Counter.Shape;
        if (value == StringTable.cgza(1247250097))
            return Counter.SmartArt;
        if (value == StringTable.cgza(1247250095))
            return Counter.Plain;
        if (value == StringTable.cgza(1247250085))
            return Counter.Diagram;
        if (value == StringTable.cgza(1247250067))
            return Counter.Picture;
        if (value == StringTable.cgza(1247250057))
            return Counter.TextBox;
        if (value == StringTable.cgza(1247250053))
            return Counter.Group;
        if (value == StringTable.cgza(1247250033))
            return Counter.Chart;
        if (value == StringTable.cgza(1247250029))
            return Counter.LockedCanvas;
        if (value == StringTable.cgza(1247250002))
            return Counter.GraphicFrame;
        if (value == StringTable.cgza(1247249991))
            return Counter.Canvas;
        if (value == StringTable.cgza(1247249970))
            return Counter.Ink;
        throw new ArgumentException(StringTable.cgza(1247249965));
    }
}
