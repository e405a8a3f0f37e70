/*
 * Declares unsigned 32-bit code sets for process-element and tag-data types, two single-method
 * interfaces (one yields a uFP value, one accepts a 64-bit offset), and an enum of text effect
 * kinds. These are separate declarations: they share no state, and none of them needs its members
 * used in any particular order.
 */
using System;
using System.Numerics;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
/// <summary>
/// Because the underlying type is uint, casting any unlisted 32-bit code still gives a valid value
/// of this enum, so code must not assume a cast value is named.
/// </summary>
internal enum IccProcessElementType : uint
{
    CurveSet = 1668707188u,
    Matrix = 1835103334u,
    Clut = 1668052340u,
    BRalnono = 1648444243u,
    ERalnono = 1698775891u,
}
internal enum IccTagDataType : uint
{

    /// <summary>
    /// Zero is the enum's default, so an uninitialized field or array element reads as Unknown.
    /// </summary>
    Unknown = 0u,
    Chromaticity = 1667789421u,
    ColorantOrder = 1668051567u,
    ColorantTable = 1668051572u,
    Curve = 1668641398u,
    Data = 1684108385u,
    DateTime = 1685350765u,
    Lut16 = 1835430962u,
    Lut8 = 1835430961u,
    LutAToB = 1832993312u,
    LutBToA = 1833058592u,
    Measurement = 1835360627u,
    MultiLocalizedUnicode = 1835824483u,
    MultiProcessElements = 1836082548u,
    NamedColor2 = 1852009522u,
    ParametricCurve = 1885434465u,
    ProfileSequenceDesc = 1886610801u,
    ProfileSequenceIdentifier = 1886611812u,
    ResponseCurveSet16 = 1919120178u,
    S15Fixed16Array = 1936077618u,
    Signature = 1936287520u,
    Text = 1952807028u,
    U16Fixed16Array = 1969632050u,
    UInt16Array = 1969828150u,
    UInt32Array = 1969828658u,
    UInt64Array = 1969829428u,
    UInt8Array = 1969827896u,
    ViewingConditions = 1986618743u,
    Pelvilia = 1482250784u,

    TextDescription = 1684370275u,
    CrdInfo = 1668441193u,
    Screening = 1935897198u,
    UcrBg = 1650877472u,

    DeviceSettings = 1684371059u,
    NamedColor = 1852010348u,
}
internal interface IValueProvider
{
    uFP GetValue();
}
internal interface IOffsetReceiver
{
    void SetOffset(long d);
}
internal enum TextEffectKind
{
    /// <summary>
    /// Offset is first and therefore zero, making it the default kind.
    /// </summary>
    Offset, Double, Rich, Shape, Drawing, EmbossOrEngrave
}
