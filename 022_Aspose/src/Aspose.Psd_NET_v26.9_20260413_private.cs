/*
 * Holds four unrelated helpers. SettingsBinding2 registers getter/setter descriptors for two typed
 * slots and forwards every color call to the second slot. PsdCreatorDescriptor hands out a PSD
 * image creator when it is given PSD options. ObjectGraphCopier records an object's instance
 * fields by reflection into a snapshot and later writes them back, recursing into marked fields.
 * XmlReportWriter builds an XML description of one font: the constructor makes the skeleton,
 * AddHeaderElement must run first because the detail, special and palette calls append under the
 * element it stores, and ToXmlString serialises the result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Each IColorSetter member reads Secondary without a check, so these calls throw
/// NullReferenceException until a ColorBindingModel has been assigned.
/// </summary>
internal sealed class SettingsBinding2 : SettingsBase, IColorSetter {
    private NameWrapper primary;
    private ColorBindingModel secondary;
    public SettingsBinding2() {
        Provider<object> getter1 = new Provider<object>(this.GetPrimaryValue);
        Action<object> setter1 = new Action<object>(this.SetPrimaryValue);

        // Each descriptor pairs method-group delegates with the expected slot type and two string
        // keys, and is appended to the inherited adhe collection. Primary is registered before
        // Secondary.
        adhe.Add(new BindingDescriptor(getter1, setter1, typeof(NameWrapper), new string[] { StringTable.DecodeString(2109649917), StringTable.DecodeString(2109649901) }));
        Provider<object> getter2 = new Provider<object>(this.GetSecondaryValue);
        Action<object> setter2 = new Action<object>(this.SetSecondaryValue);

        adhe.Add(new BindingDescriptor(getter2, setter2, typeof(ColorBindingModel), new string[] { StringTable.DecodeString(2109654669), StringTable.DecodeString(2109500516) }));
    }

    public NameWrapper Primary() { return this.primary; }

    public void Primary(NameWrapper a) { this.primary = a; }

    public ColorBindingModel Secondary() { return this.secondary; }

    public void Secondary(ColorBindingModel a) { this.secondary = a; }

    Aspose.PSD.Color IColorSetter.GetColor() { return this.Secondary().GetColor(); }

    void IColorSetter.SetColor(Aspose.PSD.Color a) { this.Secondary().SetColor(a); }

    int IColorSetter.GetColorIndex() { return this.Secondary().GetColorIndex(); }

    void IColorSetter.SetColor(int a) { this.Secondary().SetColor(a); }

    List<double> IColorSetter.GetColorValues() { return this.Secondary().GetColorValues(); }

    void IColorSetter.SetColor(List<double> a) { this.Secondary().SetColor(a); }

    Dictionary<string, object> IColorSetter.GetColorProperties() { return this.Secondary().GetColorProperties(); }

    private object GetPrimaryValue() { return this.Primary(); }

    /// <summary>
    /// A value that is not a NameWrapper throws InvalidCastException, while null passes the cast
    /// and clears the slot; SetSecondaryValue behaves the same way for ColorBindingModel.
    /// </summary>
    private void SetPrimaryValue(object a) { this.Primary((NameWrapper)a); }

    private object GetSecondaryValue() { return this.Secondary(); }

    private void SetSecondaryValue(object a) { this.Secondary((ColorBindingModel)a); }
}

internal sealed class PsdCreatorDescriptor : Aspose.PSD.IImageCreatorDescriptor, Aspose.PSD.IImageDescriptor {
    public Aspose.PSD.FileFormat SupportedFormat { get { return Aspose.PSD.FileFormat.Psd; } }

    /// <summary>
    /// Matches by runtime type, so subclasses of PsdOptions are accepted too, and a null argument
    /// yields false.
    /// </summary>
    public bool CanCreate(Aspose.PSD.ImageOptionsBase a) {
        return a is Aspose.PSD.ImageOptions.PsdOptions;
    }

    /// <summary>
    /// Returns a new creator on each call; no instance is cached or shared.
    /// </summary>
    public Aspose.PSD.IImageCreator CreateInstance() {
        return new PsdImageCreator();
    }
}

internal static class ObjectGraphCopier {
    /// <summary>
    /// Walks from the runtime type up through every base type, using DeclaredOnly so each field is
    /// read once at the level that declares it. A null root gives a null snapshot, and so does a
    /// null value in a marked field. Unmarked values are stored as FieldInfo.GetValue returns them,
    /// so reference-type fields keep the same object instead of a copy.
    /// </summary>
    public static TypeMapping2 CreateSnapshot(object a) {
        if (a == null) {
            return null;
        }
        System.Type type;
        bool isCustomStructType;
        List<ReflectedFieldValue> structItems = new List<ReflectedFieldValue>();
        for (type = a.GetType(); type != null; type = type.BaseType) {
            object itemValue;
            System.Reflection.FieldInfo[] fields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (System.Reflection.FieldInfo field in fields) {
                isCustomStructType = field.GetCustomAttributes(typeof(ManagedFieldAttribute), true).Length > 0;
                // For a field whose name ends with the decoded suffix, the marker is looked up on
                // the property named inside the field's angle brackets, and that result replaces
                // the field's own result.
                if (field.Name.EndsWith(StringTable.DecodeString(2109714817))) {
                    isCustomStructType = GetBackingProperty(field, type).GetCustomAttributes(typeof(ManagedFieldAttribute), true).Length > 0;
                }
                // Read-only fields are left out unless marked, so a restore never assigns them
                // directly. Marked read-only fields are kept so that their current object can be
                // refilled in place.
                if (field.IsInitOnly && !isCustomStructType) {
                    continue;
                }
                if (isCustomStructType) {
                    itemValue = CreateSnapshot(field.GetValue(a));
                } else {
                    itemValue = field.GetValue(a);
                }
                structItems.Add(new ReflectedFieldValue(field, itemValue, isCustomStructType));
            }
        }
        return new TypeMapping2(a.GetType(), structItems.ToArray());
    }

    /// <summary>
    /// Two nulls are a no-op, and one null throws ArgumentNullException. The runtime type must
    /// equal the recorded type exactly, so a subclass instance is rejected with ArgumentException
    /// even when it has all the fields.
    /// </summary>
    public static void RestoreSnapshot(object a, TypeMapping2 b) {
        if (a == null && b == null) {
            return;
        }
        if (a == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109714868));
        }
        if (b == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109714851));
        }
        if (a.GetType() != b.GetTargetType()) {
            throw new ArgumentException(string.Format(StringTable.DecodeString(2109714862), a.GetType(), b.GetTargetType()));
        }
        foreach (ReflectedFieldValue item in b.GetConverters()) {
            // Entries that carry the flag and hold a nested snapshot are restored into the object
            // currently in the field, which keeps that instance. Every other entry, including a
            // marked field recorded as null, is assigned directly with SetValue.
            if (item.GetIsReadOnly() && item.GetTarget() is TypeMapping2) {
                object value = item.GetField().GetValue(a);
                RestoreSnapshot(value, (TypeMapping2)item.GetTarget());
            } else {
                item.GetField().SetValue(a, item.GetTarget());
            }
        }
    }

    /// <summary>
    /// Takes the text between the first '&lt;' and the first '&gt;'. For example,
    /// "&lt;Size&gt;k__BackingField" gives lt=0 and gt=5, so Substring(1, 4) yields "Size". The
    /// property is then searched on the same declaring type.
    /// </summary>
    private static System.Reflection.PropertyInfo GetBackingProperty(System.Reflection.FieldInfo a, System.Type b) {
        int ltSignIndex = a.Name.IndexOf('<');
        int gtSignIndex = a.Name.IndexOf('>');
        string propName = a.Name.Substring(ltSignIndex + 1, gtSignIndex - ltSignIndex - 1);
        return b.GetProperty(propName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
}

internal sealed class XmlReportWriter {
    private FontFile font;
    private System.Xml.XmlDocument document;
    private System.Xml.XmlElement bodyElement;
    private System.Xml.XmlElement currentElement;

    public XmlReportWriter(FontFile a) {
        this.font = a;
        this.document = this.CreateDocument();
    }

    /// <summary>
    /// Serialises the whole document, doctype included, into a string; the finally block disposes
    /// the writer even if Save throws.
    /// </summary>
    public string ToXmlString() {
        System.IO.StringWriter sw = new System.IO.StringWriter();
        try {
            this.document.Save(sw);
            return sw.ToString();
        }
        finally {
            sw.Dispose();
        }
    }

    /// <summary>
    /// Builds the doctype, a namespaced root with two attributes, a child whose text embeds
    /// DateTime.Now (so two runs never give identical output), and an empty body element. The body
    /// element is kept in bodyElement because AddHeaderElement attaches to it.
    /// </summary>
    private System.Xml.XmlDocument CreateDocument() {
        System.Xml.XmlDocument num = new System.Xml.XmlDocument();
        num.AppendChild(num.CreateDocumentType(StringTable.DecodeString(2109594509), StringTable.DecodeString(2109594555), StringTable.DecodeString(2109594581), null));
        System.Xml.XmlElement xmlElement = num.CreateElement(StringTable.DecodeString(2109594509), StringTable.DecodeString(2109594604));
        xmlElement.SetAttribute(StringTable.DecodeString(2109593651), StringTable.DecodeString(2109594405));
        xmlElement.SetAttribute(StringTable.DecodeString(2109482028), StringTable.DecodeString(2109594440));
        System.Xml.XmlElement xmlElement2 = num.CreateElement(StringTable.DecodeString(2109594486), null);
        xmlElement2.RemoveAttribute(StringTable.DecodeString(2109594381));
        xmlElement2.InnerText = string.Format(StringTable.DecodeString(2109594465), System.DateTime.Now.ToString());
        System.Xml.XmlElement xmlElement3 = num.CreateElement(StringTable.DecodeString(2109594245), null);
        xmlElement3.RemoveAllAttributes();
        num.AppendChild(xmlElement);
        xmlElement.AppendChild(xmlElement2);
        xmlElement.AppendChild(xmlElement3);
        this.bodyElement = xmlElement3;
        return num;
    }

    /// <summary>
    /// Stores the new element in currentElement. AddDetailsElement, AddSpecialElement and
    /// AddPaletteElement all append under it and throw NullReferenceException if this has not run
    /// first. The average advance is cast to ushort, which drops the fraction, so 612.9 is written
    /// as 612.
    /// </summary>
    public void AddHeaderElement() {
        System.Xml.XmlElement xmlElement = this.document.CreateElement(StringTable.DecodeString(2109594288));
        xmlElement.SetAttribute(StringTable.DecodeString(2109594303), FontUtilities.GetFullFontName(this.font));
        ushort num = (ushort)GetAverageAdvance(this.font);
        xmlElement.SetAttribute(StringTable.DecodeString(2109594276), num.ToString());
        this.bodyElement.AppendChild(xmlElement);
        this.currentElement = xmlElement;
    }

    /// <summary>
    /// Most attributes are written only when their source value is non-zero or non-empty, so absent
    /// tables simply leave attributes out. The two metrics are cast to short, which truncates their
    /// fractions.
    /// </summary>
    public void AddDetailsElement() {
        System.Xml.XmlElement xmlElement = this.document.CreateElement(StringTable.DecodeString(2109594330));
        this.currentElement.AppendChild(xmlElement);
        xmlElement.SetAttribute(StringTable.DecodeString(2109594314), FontUtilities.GetFontFamilyName(this.font));
        xmlElement.SetAttribute(StringTable.DecodeString(2109594360), FontUtilities.GetWeightName(this.font));
        xmlElement.SetAttribute(StringTable.DecodeString(2109594350), ((LayerBase)this.font).GetHeaderTable().kja().ToString());
        this.SetStyleAttribute(xmlElement);
        double firstMetric = 0;
        double secondMetric = 0;
        FontUtilities.GetMetrics(this.font, out firstMetric, out secondMetric);
        if (firstMetric != 0) {
            xmlElement.SetAttribute(StringTable.DecodeString(2109594141), ((short)firstMetric).ToString());
        }
        if (secondMetric != 0) {
            xmlElement.SetAttribute(StringTable.DecodeString(2109594126), ((short)secondMetric).ToString());
        }
        FontWriter writer = this.font.mhh().arqu();
        if (writer != null) {
            if (writer.pjw() != 0) {
                xmlElement.SetAttribute(StringTable.DecodeString(2109594168), FontUtilities.GetCharsetName(writer.pjw()));
            }
            if (HasNonZero(writer.aqqs())) {
                xmlElement.SetAttribute(StringTable.DecodeString(2109594159), JoinBytes(writer.aqqs()));
            }
            if (writer.pkk() != 0) {
                xmlElement.SetAttribute(StringTable.DecodeString(2109594206), writer.pkk().ToString());
            }
        }
        // Falls back to 1024 when the writer table is missing or its value is zero. A writer value
        // of 2048 is written as "2048".
        ushort writerValue = ((writer != null && writer.pkj() != 0) ? (ushort)writer.pkj() : (ushort)1024);
        xmlElement.SetAttribute(StringTable.DecodeString(2109594191), writerValue.ToString());
        DoubleQuad bounds = ((LayerBase)this.font).GetHeaderTable().kja();
        // The bounds attribute is formatted from the same quad as the earlier attribute, but only
        // when that quad is not empty.
        if (!EqualityHelper.IsEmpty(bounds)) {
            xmlElement.SetAttribute(StringTable.DecodeString(2109594238), string.Format(StringTable.DecodeString(2109489054), bounds.GetFirst(), bounds.GetSecond(), bounds.GetThird(), bounds.GetFourth()));
        }
        GlyphNameTable nameTable = this.font.mhh().arqo();
        if (nameTable != null) {
            if (nameTable.Descent() != 0) {
                xmlElement.SetAttribute(StringTable.DecodeString(2109594213), nameTable.Descent().ToString());
            }
            if (nameTable.Ascent() != 0) {
                xmlElement.SetAttribute(StringTable.DecodeString(2109593987), nameTable.Ascent().ToString());
            }
        }
        this.SetUnicodeRangeAttribute(xmlElement);
    }

    /// <summary>
    /// Glyph 0 gets the element kind chosen by the true flag and the two-argument attribute
    /// overload, so no character or name attribute is written for it.
    /// </summary>
    public void AddSpecialElement() {
        System.Xml.XmlElement xmlElement = this.CreateGlyphElement(true);
        this.currentElement.AppendChild(xmlElement);
        Canvas glyph = this.font.FindEntry(new OffsetValue(0u));
        this.SetGlyphAttributes(xmlElement, glyph);
    }

    /// <summary>
    /// Mapping-table glyphs take priority. Name-table glyphs are added only when there is no
    /// mapping store, no table is found in it, or no mapped code produced an element.
    /// </summary>
    public void AddPaletteElement() {
        ResourceBlockStore store = this.font.mhh().arql();
        if (store != null && this.AddGlyphsFromCmap(store)) {
            return;
        }
        GlyphNameTable nameTable = this.font.mhh().arqo();
        if (nameTable != null) {
            this.AddGlyphsFromNames(nameTable);
        }
    }

    /// <summary>
    /// When the writer table exists with non-zero flags, it alone decides: bit 0 is tested first,
    /// then bit 6, then bit 9. For example, flags 0x41 (bits 0 and 6) give the first value. If none
    /// of those bits is set, no attribute is written and the italic-flag and style-name fallbacks
    /// are not tried.
    /// </summary>
    private void SetStyleAttribute(System.Xml.XmlElement a) {
        string b = StringTable.DecodeString(2109593885);
        FontWriter writer = this.font.mhh().arqu();
        if (writer != null && writer.aqrb() != 0) {
            if (EqualityHelper.IsBitSet((uint)writer.aqrb(), (ushort)0)) {
                a.SetAttribute(b, StringTable.DecodeString(2109593906).ToLower());
                return;
            }
            if (EqualityHelper.IsBitSet((uint)writer.aqrb(), (ushort)6)) {
                a.SetAttribute(b, StringTable.DecodeString(2109593919));
                return;
            }
            if (EqualityHelper.IsBitSet((uint)writer.aqrb(), (ushort)9)) {
                a.SetAttribute(b, StringTable.DecodeString(2109593896));
                return;
            }
            return;
        }
        if ((((LayerBase)this.font).GetStyleFlags() & CellFlags.Italic) != 0) {
            a.SetAttribute(b, StringTable.DecodeString(2109593906).ToLower());
            return;
        }
        if (!string.IsNullOrEmpty(((LayerBase)this.font).GetStyleName())) {
            // Style-name matches ignore case under the current culture. The first decoded word is
            // checked before the second, so a name containing both uses the first.
            if (((LayerBase)this.font).GetStyleName().IndexOf(StringTable.DecodeString(2109593906), System.StringComparison.CurrentCultureIgnoreCase) != -1) {
                a.SetAttribute(b, StringTable.DecodeString(2109593906).ToLower());
                return;
            }
            if (((LayerBase)this.font).GetStyleName().IndexOf(StringTable.DecodeString(2109593896), System.StringComparison.CurrentCultureIgnoreCase) != -1) {
                a.SetAttribute(b, StringTable.DecodeString(2109593896));
                return;
            }
        }
    }

    /// <summary>
    /// An empty range array writes no attribute. Otherwise each range's start and end use the same
    /// numeric format after a fixed prefix, with commas between entries and none after the last.
    /// </summary>
    private void SetUnicodeRangeAttribute(System.Xml.XmlElement a) {
        CharacterSet2[] ranges = FontUtilities.GetUnicodeRanges(this.font);
        if (ranges.Length != 0) {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.DecodeString(2109593946));
            for (int num = 0; num < ranges.Length; num++) {
                stringBuilder.Append(string.Format(StringTable.DecodeString(2109593923), ranges[num].akmj.ToString(StringTable.DecodeString(2109593933)), ranges[num].akmk.ToString(StringTable.DecodeString(2109593933))));
                if (num != ranges.Length - 1) {
                    stringBuilder.Append(',');
                }
            }
            a.SetAttribute(StringTable.DecodeString(2109593978), stringBuilder.ToString());
        }
    }

    private void SetGlyphAttributes(System.Xml.XmlElement a, Canvas b) {
        a.SetAttribute(StringTable.DecodeString(2109594276), b.aeym().ToString());
        this.SetPathAttribute(a, b);
    }

    /// <summary>
    /// The flag selects which attribute holds c: true for a character derived from the mapping
    /// table, false for a glyph name.
    /// </summary>
    private void SetGlyphAttributes(System.Xml.XmlElement a, Canvas b, string c, bool d) {
        string xmlName = d ? StringTable.DecodeString(2109593875) : StringTable.DecodeString(2109594082);
        a.SetAttribute(xmlName, c);
        a.SetAttribute(StringTable.DecodeString(2109594276), b.aeym().ToString());
        this.SetPathAttribute(a, b);
    }

    /// <summary>
    /// When the path text is empty, the attribute is omitted instead of being written blank.
    /// </summary>
    private void SetPathAttribute(System.Xml.XmlElement a, Canvas b) {
        string mathexpr = this.BuildPathData(b);
        if (!string.IsNullOrEmpty(mathexpr)) {
            a.SetAttribute(StringTable.DecodeString(2109489978), mathexpr);
        }
    }

    /// <summary>
    /// The out values from the table lookup are discarded. Codes that map to the zero offset, or to
    /// a glyph FindEntry cannot find, are skipped. The result is true once at least one glyph
    /// element has been appended.
    /// </summary>
    private bool AddGlyphsFromCmap(ResourceBlockStore a) {
        bool flag = false;
        CharacterMap imageMode = FontUtilities.FindCmapTable(a, out bool num, out ushort _, out ushort _);
        if (imageMode == null) {
            return false;
        }
        List<uint> resIds = imageMode.kjs();
        foreach (uint current in resIds) {
            uint imageId = imageMode.kjs(current);
            if (imageId == OffsetValue.GetZero().GetRawValue()) {
                continue;
            }
            Canvas header = this.font.FindEntry(new OffsetValue(imageId));
            if (header == null) {
                continue;
            }
            System.Xml.XmlElement xmlElement = this.CreateGlyphElement(false);
            this.currentElement.AppendChild(xmlElement);
            this.SetGlyphAttributes(xmlElement, header, this.FormatUnicode(current), true);
            if (!flag) {
                flag = true;
            }
        }
        return flag;
    }

    private void AddGlyphsFromNames(GlyphNameTable a) {
        // Starts at 1, so glyph 0 is never visited here. Glyphs whose name equals the empty
        // token's text are skipped.
        for (uint num = 1; num < ((LayerBase)this.font).GetGlyphCount(); num++) {
            string text = a.GetName(num);
            if (text == NamedToken.GetEmpty().GetText()) {
                continue;
            }
            Canvas glyph = this.font.FindEntry(new OffsetValue(num));
            if (glyph != null) {
                System.Xml.XmlElement xmlElement = this.CreateGlyphElement(false);
                this.currentElement.AppendChild(xmlElement);
                this.SetGlyphAttributes(xmlElement, glyph, text, false);
            }
        }
    }

    /// <summary>
    /// An empty array returns false.
    /// </summary>
    private static bool HasNonZero(byte[] a) {
        foreach (byte b in a) {
            if (b != 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes each byte as a decimal number with single spaces between, so {2, 0, 5} becomes "2 0
    /// 5".
    /// </summary>
    private static string JoinBytes(byte[] a) {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int num = 0; num < a.Length; num++) {
            stringBuilder.Append(a[num]);
            if (num != a.Length - 1) {
                stringBuilder.Append(' ');
            }
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Uses the writer's value when it is non-zero, and falls back to 1000 when either table is
    /// missing. Otherwise it takes the integer mean over glyphs with a non-zero advance. Advances
    /// 500, 0 and 701 give 1201 / 2 = 600, because the division is on ints before widening. When
    /// every advance is zero, it returns 1000.
    /// </summary>
    private static double GetAverageAdvance(FontFile a) {
        FontWriter writer = a.mhh().arqu();
        if (writer != null && writer.aqqr() != 0) {
            return writer.aqqr();
        }
        PairTable2 pairs = a.mhh().arqn();
        if (a.mhh().arqi() == null || pairs == null) {
            return 1000.0;
        }
        int num = 0;
        int num2 = 0;
        for (int num3 = 0; num3 < ((LayerBase)a).GetGlyphCount(); num3++) {
            int num4 = FontUtilities.GetHorizontalAdvance(a, num3);
            if (num4 != 0) {
                num += num4;
                num2++;
            }
        }
        if (num2 != 0) {
            return num / num2;
        }
        return 1000.0;
    }

    /// <summary>
    /// Each segment is matched by the first type test it passes, and segment types not listed add
    /// nothing. Triangle points are written in the order second, third, first and truncated to
    /// short.
    /// </summary>
    private string BuildPathData(Canvas a) {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        foreach (IAffineMatrix subBlock in a.aeyj().aefn()) {
            if (subBlock is ArcSegment) {
                ArcSegment arc = subBlock as ArcSegment;
                stringBuilder.Append(string.Format(StringTable.DecodeString(2109593966), arc.aaiz(), arc.aaja()));
            } else if (subBlock is LineSegment) {
                LineSegment line = subBlock as LineSegment;
                stringBuilder.Append(string.Format(StringTable.DecodeString(2109593753), line.hbp(), line.hbq()));
            } else if (subBlock is TriangleShape) {
                TriangleShape triangle = subBlock as TriangleShape;
                stringBuilder.Append(string.Format(StringTable.DecodeString(2109593736), (short)triangle.GetX2(), (short)triangle.GetY2(), (short)triangle.GetX3(), (short)triangle.GetY3(), (short)triangle.GetX1(), (short)triangle.GetY1()));
            } else if (subBlock is PointShape) {
                stringBuilder.Append('z');
            }
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Values below 127 other than 38 are written as the character itself, which lets control codes
    /// below 32 through unchanged. Every other value, 38 included, is written in the escaped
    /// numeric form built from the decoded prefix, format and suffix.
    /// </summary>
    private string FormatUnicode(uint a) {
        if (IsPrintable(a)) {
            return new string((char)a, 1);
        }
        return StringTable.DecodeString(2109593633) + a.ToString(StringTable.DecodeString(2109593794)) + StringTable.DecodeString(2109593803);
    }

    private bool IsPrintable(uint a) {
        return a < 127 && a != 38;
    }

    /// <summary>
    /// True gives the element kind used only for glyph 0; false gives the kind used for mapped and
    /// named glyphs.
    /// </summary>
    private System.Xml.XmlElement CreateGlyphElement(bool a) {
        if (!a) {
            return this.document.CreateElement(StringTable.DecodeString(2109593682));
        }
        return this.document.CreateElement(StringTable.DecodeString(2109593694));
    }
}
