/*
 * Holds a fixed lookup table from unsigned 32-bit values to product display names, built once when
 * the type is first used. Several names join alternative market names for one product with " / ",
 * and some join several models with "/", so each string is display text and not a single token.
 * Apart from the table, the class has no members of its own and takes all its behaviour from
 * EnumValueInterpreter3<uint>. The table is written in ascending key order, from 1042U up to
 * 2147485024U, in three numeric ranges.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Closes the generic base over uint because many keys in the table, from 2147483649U upward, are
/// above int.MaxValue and would not fit in a signed 32-bit int.
/// </summary>
internal sealed class CanonProductNames : EnumValueInterpreter3<uint>
{
    /// <summary>
    /// The debugger browsable state Never hides this large table from debugger variable windows. It
    /// is built with a collection initializer, which calls Add for each pair, so a key listed twice
    /// would throw during type initialization and make the class unusable. Keys are matched
    /// exactly: neighbouring values such as 50397184U and 50397185U, or 67371008U and 67371009U,
    /// name different products. Dictionary lookup does not depend on entry order, but keeping the
    /// ascending order makes a duplicate easy to spot when adding an entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<uint, string> ModelNames = new Dictionary<uint, string>
        {
            {
                1042U,
                "EOS M50 / Kiss M"
            },
            {
                2049U,
                "PowerShot SX740 HS"
            },
            {
                2052U,
                "PowerShot G5 X Mark II"
            },
            {
                2053U,
                "PowerShot SX70 HS"
            },
            {
                2056U,
                "PowerShot G7 X Mark III"
            },
            {
                2065U,
                "EOS M6 Mark II"
            },
            {
                2066U,
                "EOS M200"
            },
            {
                16842752U,
                "PowerShot A30"
            },
            {
                17039360U,
                "PowerShot S300 / Digital IXUS 300 / IXY Digital 300"
            },
            {
                17170432U,
                "PowerShot A20"
            },
            {
                17301504U,
                "PowerShot A10"
            },
            {
                17367040U,
                "PowerShot S110 / Digital IXUS v / IXY Digital 200"
            },
            {
                17825792U,
                "PowerShot G2"
            },
            {
                17891328U,
                "PowerShot S40"
            },
            {
                17956864U,
                "PowerShot S30"
            },
            {
                18022400U,
                "PowerShot A40"
            },
            {
                18087936U,
                "EOS D30"
            },
            {
                18153472U,
                "PowerShot A100"
            },
            {
                18219008U,
                "PowerShot S200 / Digital IXUS v2 / IXY Digital 200a"
            },
            {
                18284544U,
                "PowerShot A200"
            },
            {
                18350080U,
                "PowerShot S330 / Digital IXUS 330 / IXY Digital 300a"
            },
            {
                18415616U,
                "PowerShot G3"
            },
            {
                18939904U,
                "PowerShot S45"
            },
            {
                19070976U,
                "PowerShot SD100 / Digital IXUS II / IXY Digital 30"
            },
            {
                19136512U,
                "PowerShot S230 / Digital IXUS v3 / IXY Digital 320"
            },
            {
                19202048U,
                "PowerShot A70"
            },
            {
                19267584U,
                "PowerShot A60"
            },
            {
                19333120U,
                "PowerShot S400 / Digital IXUS 400 / IXY Digital 400"
            },
            {
                19464192U,
                "PowerShot G5"
            },
            {
                19922944U,
                "PowerShot A300"
            },
            {
                19988480U,
                "PowerShot S50"
            },
            {
                20185088U,
                "PowerShot A80"
            },
            {
                20250624U,
                "PowerShot SD10 / Digital IXUS i / IXY Digital L"
            },
            {
                20316160U,
                "PowerShot S1 IS"
            },
            {
                20381696U,
                "PowerShot Pro1"
            },
            {
                20447232U,
                "PowerShot S70"
            },
            {
                20512768U,
                "PowerShot S60"
            },
            {
                20971520U,
                "PowerShot G6"
            },
            {
                21037056U,
                "PowerShot S500 / Digital IXUS 500 / IXY Digital 500"
            },
            {
                21102592U,
                "PowerShot A75"
            },
            {
                21233664U,
                "PowerShot SD110 / Digital IXUS IIs / IXY Digital 30a"
            },
            {
                21299200U,
                "PowerShot A400"
            },
            {
                21430272U,
                "PowerShot A310"
            },
            {
                21561344U,
                "PowerShot A85"
            },
            {
                22151168U,
                "PowerShot S410 / Digital IXUS 430 / IXY Digital 450"
            },
            {
                22216704U,
                "PowerShot A95"
            },
            {
                22282240U,
                "PowerShot SD300 / Digital IXUS 40 / IXY Digital 50"
            },
            {
                22347776U,
                "PowerShot SD200 / Digital IXUS 30 / IXY Digital 40"
            },
            {
                22413312U,
                "PowerShot A520"
            },
            {
                22478848U,
                "PowerShot A510"
            },
            {
                22609920U,
                "PowerShot SD20 / Digital IXUS i5 / IXY Digital L2"
            },
            {
                23330816U,
                "PowerShot S2 IS"
            },
            {
                23396352U,
                "PowerShot SD430 / Digital IXUS Wireless / IXY Digital Wireless"
            },
            {
                23461888U,
                "PowerShot SD500 / Digital IXUS 700 / IXY Digital 600"
            },
            {
                23494656U,
                "EOS D60"
            },
            {
                24117248U,
                "PowerShot SD30 / Digital IXUS i Zoom / IXY Digital L3"
            },
            {
                24379392U,
                "PowerShot A430"
            },
            {
                24444928U,
                "PowerShot A410"
            },
            {
                24510464U,
                "PowerShot S80"
            },
            {
                24641536U,
                "PowerShot A620"
            },
            {
                24707072U,
                "PowerShot A610"
            },
            {
                25165824U,
                "PowerShot SD630 / Digital IXUS 65 / IXY Digital 80"
            },
            {
                25231360U,
                "PowerShot SD450 / Digital IXUS 55 / IXY Digital 60"
            },
            {
                25296896U,
                "PowerShot TX1"
            },
            {
                25624576U,
                "PowerShot SD400 / Digital IXUS 50 / IXY Digital 55"
            },
            {
                25690112U,
                "PowerShot A420"
            },
            {
                25755648U,
                "PowerShot SD900 / Digital IXUS 900 Ti / IXY Digital 1000"
            },
            {
                26214400U,
                "PowerShot SD550 / Digital IXUS 750 / IXY Digital 700"
            },
            {
                26345472U,
                "PowerShot A700"
            },
            {
                26476544U,
                "PowerShot SD700 IS / Digital IXUS 800 IS / IXY Digital 800 IS"
            },
            {
                26542080U,
                "PowerShot S3 IS"
            },
            {
                26607616U,
                "PowerShot A540"
            },
            {
                26673152U,
                "PowerShot SD600 / Digital IXUS 60 / IXY Digital 70"
            },
            {
                26738688U,
                "PowerShot G7"
            },
            {
                26804224U,
                "PowerShot A530"
            },
            {
                33554432U,
                "PowerShot SD800 IS / Digital IXUS 850 IS / IXY Digital 900 IS"
            },
            {
                33619968U,
                "PowerShot SD40 / Digital IXUS i7 / IXY Digital L4"
            },
            {
                33685504U,
                "PowerShot A710 IS"
            },
            {
                33751040U,
                "PowerShot A640"
            },
            {
                33816576U,
                "PowerShot A630"
            },
            {
                34144256U,
                "PowerShot S5 IS"
            },
            {
                34603008U,
                "PowerShot A460"
            },
            {
                34734080U,
                "PowerShot SD850 IS / Digital IXUS 950 IS / IXY Digital 810 IS"
            },
            {
                34799616U,
                "PowerShot A570 IS"
            },
            {
                34865152U,
                "PowerShot A560"
            },
            {
                34930688U,
                "PowerShot SD750 / Digital IXUS 75 / IXY Digital 90"
            },
            {
                34996224U,
                "PowerShot SD1000 / Digital IXUS 70 / IXY Digital 10"
            },
            {
                35127296U,
                "PowerShot A550"
            },
            {
                35192832U,
                "PowerShot A450"
            },
            {
                35848192U,
                "PowerShot G9"
            },
            {
                35913728U,
                "PowerShot A650 IS"
            },
            {
                36044800U,
                "PowerShot A720 IS"
            },
            {
                36241408U,
                "PowerShot SX100 IS"
            },
            {
                36700160U,
                "PowerShot SD950 IS / Digital IXUS 960 IS / IXY Digital 2000 IS"
            },
            {
                36765696U,
                "PowerShot SD870 IS / Digital IXUS 860 IS / IXY Digital 910 IS"
            },
            {
                36831232U,
                "PowerShot SD890 IS / Digital IXUS 970 IS / IXY Digital 820 IS"
            },
            {
                37093376U,
                "PowerShot SD790 IS / Digital IXUS 90 IS / IXY Digital 95 IS"
            },
            {
                37158912U,
                "PowerShot SD770 IS / Digital IXUS 85 IS / IXY Digital 25 IS"
            },
            {
                37224448U,
                "PowerShot A590 IS"
            },
            {
                37289984U,
                "PowerShot A580"
            },
            {
                37879808U,
                "PowerShot A470"
            },
            {
                37945344U,
                "PowerShot SD1100 IS / Digital IXUS 80 IS / IXY Digital 20 IS"
            },
            {
                38141952U,
                "PowerShot SX1 IS"
            },
            {
                38207488U,
                "PowerShot SX10 IS"
            },
            {
                38273024U,
                "PowerShot A1000 IS"
            },
            {
                38338560U,
                "PowerShot G10"
            },
            {
                38862848U,
                "PowerShot A2000 IS"
            },
            {
                38928384U,
                "PowerShot SX110 IS"
            },
            {
                38993920U,
                "PowerShot SD990 IS / Digital IXUS 980 IS / IXY Digital 3000 IS"
            },
            {
                39059456U,
                "PowerShot SD880 IS / Digital IXUS 870 IS / IXY Digital 920 IS"
            },
            {
                39124992U,
                "PowerShot E1"
            },
            {
                39190528U,
                "PowerShot D10"
            },
            {
                39256064U,
                "PowerShot SD960 IS / Digital IXUS 110 IS / IXY Digital 510 IS"
            },
            {
                39321600U,
                "PowerShot A2100 IS"
            },
            {
                39387136U,
                "PowerShot A480"
            },
            {
                39845888U,
                "PowerShot SX200 IS"
            },
            {
                39911424U,
                "PowerShot SD970 IS / Digital IXUS 990 IS / IXY Digital 830 IS"
            },
            {
                39976960U,
                "PowerShot SD780 IS / Digital IXUS 100 IS / IXY Digital 210 IS"
            },
            {
                40042496U,
                "PowerShot A1100 IS"
            },
            {
                40108032U,
                "PowerShot SD1200 IS / Digital IXUS 95 IS / IXY Digital 110 IS"
            },
            {
                40894464U,
                "PowerShot G11"
            },
            {
                40960000U,
                "PowerShot SX120 IS"
            },
            {
                41025536U,
                "PowerShot S90"
            },
            {
                41222144U,
                "PowerShot SX20 IS"
            },
            {
                41287680U,
                "PowerShot SD980 IS / Digital IXUS 200 IS / IXY Digital 930 IS"
            },
            {
                41353216U,
                "PowerShot SD940 IS / Digital IXUS 120 IS / IXY Digital 220 IS"
            },
            {
                41943040U,
                "PowerShot A495"
            },
            {
                42008576U,
                "PowerShot A490"
            },
            {
                42074112U,
                "PowerShot A3100/A3150 IS"
            },
            {
                42139648U,
                "PowerShot A3000 IS"
            },
            {
                42205184U,
                "PowerShot SD1400 IS / IXUS 130 / IXY 400F"
            },
            {
                42270720U,
                "PowerShot SD1300 IS / IXUS 105 / IXY 200F"
            },
            {
                42336256U,
                "PowerShot SD3500 IS / IXUS 210 / IXY 10S"
            },
            {
                42401792U,
                "PowerShot SX210 IS"
            },
            {
                42467328U,
                "PowerShot SD4000 IS / IXUS 300 HS / IXY 30S"
            },
            {
                42532864U,
                "PowerShot SD4500 IS / IXUS 1000 HS / IXY 50S"
            },
            {
                43122688U,
                "PowerShot G12"
            },
            {
                43188224U,
                "PowerShot SX30 IS"
            },
            {
                43253760U,
                "PowerShot SX130 IS"
            },
            {
                43319296U,
                "PowerShot S95"
            },
            {
                43515904U,
                "PowerShot A3300 IS"
            },
            {
                43581440U,
                "PowerShot A3200 IS"
            },
            {
                50331648U,
                "PowerShot ELPH 500 HS / IXUS 310 HS / IXY 31S"
            },
            {
                50397184U,
                "PowerShot Pro90 IS"
            },
            {
                50397185U,
                "PowerShot A800"
            },
            {
                50462720U,
                "PowerShot ELPH 100 HS / IXUS 115 HS / IXY 210F"
            },
            {
                50528256U,
                "PowerShot SX230 HS"
            },
            {
                50593792U,
                "PowerShot ELPH 300 HS / IXUS 220 HS / IXY 410F"
            },
            {
                50659328U,
                "PowerShot A2200"
            },
            {
                50724864U,
                "PowerShot A1200"
            },
            {
                50790400U,
                "PowerShot SX220 HS"
            },
            {
                50855936U,
                "PowerShot G1 X"
            },
            {
                50921472U,
                "PowerShot SX150 IS"
            },
            {
                51380224U,
                "PowerShot ELPH 510 HS / IXUS 1100 HS / IXY 51S"
            },
            {
                51445760U,
                "PowerShot S100 (new)"
            },
            {
                51511296U,
                "PowerShot ELPH 310 HS / IXUS 230 HS / IXY 600F"
            },
            {
                51576832U,
                "PowerShot SX40 HS"
            },
            {
                51642368U,
                "IXY 32S"
            },
            {
                51773440U,
                "PowerShot A1300"
            },
            {
                51838976U,
                "PowerShot A810"
            },
            {
                51904512U,
                "PowerShot ELPH 320 HS / IXUS 240 HS / IXY 420F"
            },
            {
                51970048U,
                "PowerShot ELPH 110 HS / IXUS 125 HS / IXY 220F"
            },
            {
                52428800U,
                "PowerShot D20"
            },
            {
                52494336U,
                "PowerShot A4000 IS"
            },
            {
                52559872U,
                "PowerShot SX260 HS"
            },
            {
                52625408U,
                "PowerShot SX240 HS"
            },
            {
                52690944U,
                "PowerShot ELPH 530 HS / IXUS 510 HS / IXY 1"
            },
            {
                52756480U,
                "PowerShot ELPH 520 HS / IXUS 500 HS / IXY 3"
            },
            {
                52822016U,
                "PowerShot A3400 IS"
            },
            {
                52887552U,
                "PowerShot A2400 IS"
            },
            {
                52953088U,
                "PowerShot A2300"
            },
            {
                53608448U,
                "PowerShot S100V"
            },
            {
                53673984U,
                "PowerShot G15"
            },
            {
                53739520U,
                "PowerShot SX50 HS"
            },
            {
                53805056U,
                "PowerShot SX160 IS"
            },
            {
                53870592U,
                "PowerShot S110 (new)"
            },
            {
                53936128U,
                "PowerShot SX500 IS"
            },
            {
                54001664U,
                "PowerShot N"
            },
            {
                54067200U,
                "IXUS 245 HS / IXY 430F"
            },
            {
                54525952U,
                "PowerShot SX280 HS"
            },
            {
                54591488U,
                "PowerShot SX270 HS"
            },
            {
                54657024U,
                "PowerShot A3500 IS"
            },
            {
                54722560U,
                "PowerShot A2600"
            },
            {
                54788096U,
                "PowerShot SX275 HS"
            },
            {
                54853632U,
                "PowerShot A1400"
            },
            {
                54919168U,
                "PowerShot ELPH 130 IS / IXUS 140 / IXY 110F"
            },
            {
                54984704U,
                "PowerShot ELPH 115/120 IS / IXUS 132/135 / IXY 90F/100F"
            },
            {
                55115776U,
                "PowerShot ELPH 330 HS / IXUS 255 HS / IXY 610F"
            },
            {
                55640064U,
                "PowerShot A2500"
            },
            {
                55836672U,
                "PowerShot G16"
            },
            {
                55902208U,
                "PowerShot S120"
            },
            {
                55967744U,
                "PowerShot SX170 IS"
            },
            {
                56098816U,
                "PowerShot SX510 HS"
            },
            {
                56164352U,
                "PowerShot S200 (new)"
            },
            {
                56623104U,
                "IXY 620F"
            },
            {
                56688640U,
                "PowerShot N100"
            },
            {
                56885248U,
                "PowerShot G1 X Mark II"
            },
            {
                56950784U,
                "PowerShot D30"
            },
            {
                57016320U,
                "PowerShot SX700 HS"
            },
            {
                57081856U,
                "PowerShot SX600 HS"
            },
            {
                57147392U,
                "PowerShot ELPH 140 IS / IXUS 150 / IXY 130"
            },
            {
                57212928U,
                "PowerShot ELPH 135 / IXUS 145 / IXY 120"
            },
            {
                57671680U,
                "PowerShot ELPH 340 HS / IXUS 265 HS / IXY 630"
            },
            {
                57737216U,
                "PowerShot ELPH 150 IS / IXUS 155 / IXY 140"
            },
            {
                57933824U,
                "EOS M3"
            },
            {
                57999360U,
                "PowerShot SX60 HS"
            },
            {
                58064896U,
                "PowerShot SX520 HS"
            },
            {
                58130432U,
                "PowerShot SX400 IS"
            },
            {
                58195968U,
                "PowerShot G7 X"
            },
            {
                58261504U,
                "PowerShot N2"
            },
            {
                58720256U,
                "PowerShot SX530 HS"
            },
            {
                58851328U,
                "PowerShot SX710 HS"
            },
            {
                58916864U,
                "PowerShot SX610 HS"
            },
            {
                58982400U,
                "EOS M10"
            },
            {
                59047936U,
                "PowerShot G3 X"
            },
            {
                59113472U,
                "PowerShot ELPH 165 HS / IXUS 165 / IXY 160"
            },
            {
                59179008U,
                "PowerShot ELPH 160 / IXUS 160"
            },
            {
                59244544U,
                "PowerShot ELPH 350 HS / IXUS 275 HS / IXY 640"
            },
            {
                59310080U,
                "PowerShot ELPH 170 IS / IXUS 170"
            },
            {
                59834368U,
                "PowerShot SX410 IS"
            },
            {
                59965440U,
                "PowerShot G9 X"
            },
            {
                60030976U,
                "EOS M5"
            },
            {
                60096512U,
                "PowerShot G5 X"
            },
            {
                60227584U,
                "PowerShot G7 X Mark II"
            },
            {
                60293120U,
                "EOS M100"
            },
            {
                60358656U,
                "PowerShot ELPH 360 HS / IXUS 285 HS / IXY 650"
            },
            {
                67174400U,
                "PowerShot SX540 HS"
            },
            {
                67239936U,
                "PowerShot SX420 IS"
            },
            {
                67305472U,
                "PowerShot ELPH 190 IS / IXUS 180 / IXY 190"
            },
            {
                67371008U,
                "PowerShot G1"
            },
            {
                67371009U,
                "PowerShot ELPH 180 IS / IXUS 175 / IXY 180"
            },
            {
                67436544U,
                "PowerShot SX720 HS"
            },
            {
                67502080U,
                "PowerShot SX620 HS"
            },
            {
                67567616U,
                "EOS M6"
            },
            {
                68157440U,
                "PowerShot G9 X Mark II"
            },
            {
                68485120U,
                "PowerShot ELPH 185 / IXUS 185 / IXY 200"
            },
            {
                68550656U,
                "PowerShot SX430 IS"
            },
            {
                68616192U,
                "PowerShot SX730 HS"
            },
            {
                68681728U,
                "PowerShot G1 X Mark III"
            },
            {
                100925440U,
                "PowerShot S100 / Digital IXUS / IXY Digital"
            },
            {
                1074255475U,
                "DC19/DC21/DC22"
            },
            {
                1074255476U,
                "XH A1"
            },
            {
                1074255477U,
                "HV10"
            },
            {
                1074255478U,
                "MD130/MD140/MD150/MD160/ZR850"
            },
            {
                1074255735U,
                "DC50"
            },
            {
                1074255736U,
                "HV20"
            },
            {
                1074255737U,
                "DC211"
            },
            {
                1074255738U,
                "HG10"
            },
            {
                1074255739U,
                "HR10"
            },
            {
                1074255741U,
                "MD255/ZR950"
            },
            {
                1074255900U,
                "HF11"
            },
            {
                1074255992U,
                "HV30"
            },
            {
                1074255996U,
                "XH A1S"
            },
            {
                1074255998U,
                "DC301/DC310/DC311/DC320/DC330"
            },
            {
                1074255999U,
                "FS100"
            },
            {
                1074256000U,
                "HF10"
            },
            {
                1074256002U,
                "HG20/HG21"
            },
            {
                1074256165U,
                "HF21"
            },
            {
                1074256166U,
                "HF S11"
            },
            {
                1074256248U,
                "HV40"
            },
            {
                1074256263U,
                "DC410/DC411/DC420"
            },
            {
                1074256264U,
                "FS19/FS20/FS21/FS22/FS200"
            },
            {
                1074256265U,
                "HF20/HF200"
            },
            {
                1074256266U,
                "HF S10/S100"
            },
            {
                1074256526U,
                "HF R10/R16/R17/R18/R100/R106"
            },
            {
                1074256527U,
                "HF M30/M31/M36/M300/M306"
            },
            {
                1074256528U,
                "HF S20/S21/S200"
            },
            {
                1074256530U,
                "FS31/FS36/FS37/FS300/FS305/FS306/FS307"
            },
            {
                1074257056U,
                "EOS C300"
            },
            {
                1074257321U,
                "HF G25"
            },
            {
                1074257844U,
                "XC10"
            },
            {
                1074258371U,
                "EOS C200"
            },
            {
                2147483649U,
                "EOS-1D"
            },
            {
                2147484007U,
                "EOS-1DS"
            },
            {
                2147484008U,
                "EOS 10D"
            },
            {
                2147484009U,
                "EOS-1D Mark III"
            },
            {
                2147484016U,
                "EOS Digital Rebel / 300D / Kiss Digital"
            },
            {
                2147484020U,
                "EOS-1D Mark II"
            },
            {
                2147484021U,
                "EOS 20D"
            },
            {
                2147484022U,
                "EOS Digital Rebel XSi / 450D / Kiss X2"
            },
            {
                2147484040U,
                "EOS-1Ds Mark II"
            },
            {
                2147484041U,
                "EOS Digital Rebel XT / 350D / Kiss Digital N"
            },
            {
                2147484048U,
                "EOS 40D"
            },
            {
                2147484179U,
                "EOS 5D"
            },
            {
                2147484181U,
                "EOS-1Ds Mark III"
            },
            {
                2147484184U,
                "EOS 5D Mark II"
            },
            {
                2147484185U,
                "WFT-E1"
            },
            {
                2147484210U,
                "EOS-1D Mark II N"
            },
            {
                2147484212U,
                "EOS 30D"
            },
            {
                2147484214U,
                "EOS Digital Rebel XTi / 400D / Kiss Digital X"
            },
            {
                2147484225U,
                "WFT-E2"
            },
            {
                2147484230U,
                "WFT-E3"
            },
            {
                2147484240U,
                "EOS 7D"
            },
            {
                2147484242U,
                "EOS Rebel T1i / 500D / Kiss X3"
            },
            {
                2147484244U,
                "EOS Rebel XS / 1000D / Kiss F"
            },
            {
                2147484257U,
                "EOS 50D"
            },
            {
                2147484265U,
                "EOS-1D X"
            },
            {
                2147484272U,
                "EOS Rebel T2i / 550D / Kiss X4"
            },
            {
                2147484273U,
                "WFT-E4"
            },
            {
                2147484275U,
                "WFT-E5"
            },
            {
                2147484289U,
                "EOS-1D Mark IV"
            },
            {
                2147484293U,
                "EOS 5D Mark III"
            },
            {
                2147484294U,
                "EOS Rebel T3i / 600D / Kiss X5"
            },
            {
                2147484295U,
                "EOS 60D"
            },
            {
                2147484296U,
                "EOS Rebel T3 / 1100D / Kiss X50"
            },
            {
                2147484297U,
                "EOS 7D Mark II"
            },
            {
                2147484311U,
                "WFT-E2 II"
            },
            {
                2147484312U,
                "WFT-E4 II"
            },
            {
                2147484417U,
                "EOS Rebel T4i / 650D / Kiss X6i"
            },
            {
                2147484418U,
                "EOS 6D"
            },
            {
                2147484452U,
                "EOS-1D C"
            },
            {
                2147484453U,
                "EOS 70D"
            },
            {
                2147484454U,
                "EOS Rebel T5i / 700D / Kiss X7i"
            },
            {
                2147484455U,
                "EOS Rebel T5 / 1200D / Kiss X70 / Hi"
            },
            {
                2147484456U,
                "EOS-1D X Mark II"
            },
            {
                2147484465U,
                "EOS M"
            },
            {
                2147484486U,
                "EOS Rebel SL1 / 100D / Kiss X7"
            },
            {
                2147484487U,
                "EOS Rebel T6s / 760D / 8000D"
            },
            {
                2147484489U,
                "EOS 5D Mark IV"
            },
            {
                2147484496U,
                "EOS 80D"
            },
            {
                2147484501U,
                "EOS M2"
            },
            {
                2147484546U,
                "EOS 5DS"
            },
            {
                2147484563U,
                "EOS Rebel T6i / 750D / Kiss X8i"
            },
            {
                2147484673U,
                "EOS 5DS R"
            },
            {
                2147484676U,
                "EOS Rebel T6 / 1300D / Kiss X80"
            },
            {
                2147484677U,
                "EOS Rebel T7i / 800D / Kiss X9i"
            },
            {
                2147484678U,
                "EOS 6D Mark II"
            },
            {
                2147484680U,
                "EOS 77D / 9000D"
            },
            {
                2147484695U,
                "EOS Rebel SL2 / 200D / Kiss X9"
            },
            {
                2147484705U,
                "EOS R5"
            },
            {
                2147484706U,
                "EOS Rebel T100 / 4000D / 3000D"
            },
            {
                2147484708U,
                "EOS R"
            },
            {
                2147484712U,
                "EOS-1D X Mark III"
            },
            {
                2147484722U,
                "EOS Rebel T7 / 2000D / 1500D / Kiss X90"
            },
            {
                2147484723U,
                "EOS RP"
            },
            {
                2147484725U,
                "EOS Rebel T8i / 850D / X10i"
            },
            {
                2147484726U,
                "EOS SL3 / 250D / Kiss X10"
            },
            {
                2147484727U,
                "EOS 90D"
            },
            {
                2147484752U,
                "EOS R3"
            },
            {
                2147484755U,
                "EOS R6"
            },
            {
                2147484772U,
                "EOS R7"
            },
            {
                2147484773U,
                "EOS R10"
            },
            {
                2147484775U,
                "PowerShot ZOOM"
            },
            {
                2147484776U,
                "EOS M50 Mark II / Kiss M2"
            },
            {
                2147484800U,
                "EOS R50"
            },
            {
                2147484801U,
                "EOS R6 Mark II"
            },
            {
                2147484807U,
                "EOS R8"
            },
            {
                2147484960U,
                "EOS D2000C"
            },
            {
                2147485024U,
                "EOS D6000C"
            }
        };
}
