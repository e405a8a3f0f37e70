/*
 * Reads and writes EMF+ focus scale data as 12 bytes: an Int32 count, then X and Y as 32-bit
 * floats, in the little-endian order that BinaryReader and BinaryWriter use. Reading and writing
 * keep the same field order, so a written record reads back unchanged.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;
internal static class FocusScaleDataSerializer
{
    /// <summary>
    /// <para>&#1042;&#1086;&#1079;&#1074;&#1088;&#1072;&#1097;&#1072;&#1077;&#1090; &#1076;&#1072;&#1085;&#1085;&#1099;&#1077; &#1092;&#1086;&#1082;&#1091;&#1089;&#1080;&#1088;&#1091;&#1102;&#1097;&#1077;&#1075;&#1086; &#1084;&#1072;&#1089;&#1096;&#1090;&#1072;&#1073;&#1072; EMF+ &#1080;&#1079; &#1089;&#1086;&#1076;&#1077;&#1088;&#1078;&#1072;&#1097;&#1077;&#1075;&#1086;&#1089;&#1103; &#1074; &#1072;&#1088;&#1075;&#1091;&#1084;&#1077;&#1085;&#1090;&#1077; &#1073;&#1080;&#1085;&#1072;&#1088;&#1085;&#1086;&#1075;&#1086; &#1088;&#1080;&#1076;&#1077;&#1088;&#1072;
    /// </para>
    ///  </summary><param name="reader">&#1055;&#1086;&#1090;&#1086;&#1082;, &#1089;&#1086;&#1076;&#1077;&#1088;&#1078;&#1072;&#1097;&#1080;&#1081; &#1076;&#1072;&#1085;&#1085;&#1099;&#1077; &#1086;&#1073; &#1101;&#1083;&#1077;&#1084;&#1077;&#1085;&#1090;&#1077;</param>
    /// <returns><![CDATA[
    ///   <see cref="T:SelneNo.FileFormats.Emf.EmfPlus.EmfPlusFocusScale" />
    /// ]]></returns>
    public static EmfPlusFocusScaleData ReadFocusScaleData(BinaryReader reader)
    {
        // Object initializers run in source order, so the count is read before X and X before Y.
        // The count is stored as read and is not checked against the two values that follow. A
        // stream that ends early makes BinaryReader throw EndOfStreamException.
        return new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusFocusScaleData()
        {
            FocusScaleCount = reader.ReadInt32(),
            FocusScaleX = (float)reader.ReadSingle(),
            FocusScaleY = (float)reader.ReadSingle()
        };
    }

    /// <summary>
    /// <para>&#1042;&#1086;&#1079;&#1074;&#1088;&#1072;&#1097;&#1072;&#1077;&#1090; &#1076;&#1072;&#1085;&#1085;&#1099;&#1077; &#1092;&#1086;&#1082;&#1091;&#1089;&#1080;&#1088;&#1091;&#1102;&#1097;&#1077;&#1075;&#1086; &#1084;&#1072;&#1089;&#1096;&#1090;&#1072;&#1073;&#1072; EMF+ &#1074; &#1072;&#1088;&#1075;&#1091;&#1084;&#1077;&#1085;&#1090;&#1077; &#1073;&#1080;&#1085;&#1072;&#1088;&#1085;&#1086;&#1075;&#1086; &#1088;&#1080;&#1076;&#1077;&#1088;&#1072;
    /// </para>
    ///  </summary><param name="stream">&#1058;&#1077;&#1082;&#1091;&#1097;&#1080;&#1081; &#1087;&#1086;&#1090;&#1086;&#1082;, &#1074; &#1082;&#1086;&#1090;&#1086;&#1088;&#1099;&#1081; &#1076;&#1086;&#1073;&#1072;&#1074;&#1083;&#1103;&#1102;&#1090;&#1089;&#1103; &#1076;&#1072;&#1085;&#1085;&#1099;&#1077;
    ///   <see cref="T:SelneNo.FileFormats.Emf.EmfPlus.EmfPlusFocusScale" />
    /// </param>
    /// <param name="focusScaleData"><![CDATA[
    ///   <see cref="T:SelneNo.FileFormats.Emf.EmfPlus.EmfPlusFocusScale" />
    /// ]]></param>
    public static void WriteFocusScaleData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusFocusScaleData focusScaleData, BinaryWriter stream)
    {
        // Writes in the same order that ReadFocusScaleData reads, so a round trip keeps all three
        // fields.
        stream.Write(focusScaleData.FocusScaleCount);
        stream.Write((float)focusScaleData.FocusScaleX);
        stream.Write((float)focusScaleData.FocusScaleY);
    }
}
