/*
 * Converts RubyAlign values to and from text taken from string table entries. ToString and
 * TryParse use the same entry for each of the seven values, so text from ToString parses back
 * whenever it is already lower case.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class RubyAlignConverter : EnumConverterBase<RubyAlign> {
    public RubyAlignConverter() {
    }
    public override string ToString(RubyAlign value) {
        switch (value) {
        case RubyAlign.Auto:
            return StringTable.GetString(1522926965);
        case RubyAlign.Left:
            return StringTable.GetString(1522928303);
        case RubyAlign.Center:
            return StringTable.GetString(1522928372);
        case RubyAlign.Right:
            return StringTable.GetString(1522928272);
        case RubyAlign.DistributeLetter:
            return StringTable.GetString(1522939420);
        case RubyAlign.DistributeSpace:
            return StringTable.GetString(1522939636);
        case RubyAlign.LineEdge:
            return StringTable.GetString(1522939629);
        // Values outside the seven listed, such as an integer cast to RubyAlign, throw instead of
        // producing text.
        default:
            throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }
    public override bool TryParse(string s, out RubyAlign v) {
        // ToLower uses the current culture, and a null s throws NullReferenceException at this
        // point.
        string text = s.ToLower();
        if (text == StringTable.GetString(1522926965)) {
            v = RubyAlign.Auto;
            return true;
        }
        if (text == StringTable.GetString(1522928303)) {
            v = RubyAlign.Left;
            return true;
        }
        if (text == StringTable.GetString(1522928372)) {
            v = RubyAlign.Center;
            return true;
        }
        if (text == StringTable.GetString(1522928272)) {
            v = RubyAlign.Right;
            return true;
        }
        if (text == StringTable.GetString(1522939420)) {
            v = RubyAlign.DistributeLetter;
            return true;
        }
        if (text == StringTable.GetString(1522939636)) {
            v = RubyAlign.DistributeSpace;
            return true;
        }
        if (text == StringTable.GetString(1522939629)) {
            v = RubyAlign.LineEdge;
            return true;
        }
        // Text that matches no entry throws instead of returning false, so this TryParse only ever
        // returns true.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
