/*
 * Constants for Windows metafile drawing: the 256 ternary raster-operation codes that say how
 * pattern, source and destination bits combine, the operand and operator symbols that spell those
 * codes' names, and the alignment values for horizontal and vertical text. The raster-operation
 * members are plain 32-bit codes. Horizontal alignment is a [Flags] enum whose Horizontal and
 * Vertical members serve as masks for reading one field at a time. Nothing here holds state or
 * logic; callers compare, mask or write these numbers as they stand.
 */
using System;
namespace SelneNo
{
        namespace FileFormats
        {
            namespace Wmf
            {
                namespace Consts
                {
                    /// <summary>
                    /// Each value has two parts, in the standard ternary raster-operation format.
                    /// Bits 16–23 hold the truth-table result for every combination of pattern,
                    /// source and destination bits, and the low 16 bits hold a separate encoding of
                    /// the same operation. The table byte is what the operation gives when P is
                    /// 0xF0, S is 0xCC and D is 0xAA. So SRCCOPY, 13369376 or 0x00CC0020, carries
                    /// 0xCC, and SRCAND, 0x008800C6, carries 0xCC &amp; 0xAA = 0x88. Members run in
                    /// ascending order of that byte from 0 to 255, one per possible function.
                    /// </summary>
                    public enum WmfTernaryRasterOperation
                    {
                        /// <summary>
                        /// Table byte 0: every output bit is cleared whatever the inputs are.
                        /// </summary>
                        BLACKNESS = 66,
                        /// <summary>
                        /// Names spell the operation in reverse Polish notation, using the letters
                        /// of WmfTernaryRasterOperationOperand. DPSoon pushes D, P and S, ORs P
                        /// with S, ORs that with D and inverts, giving ~(0xAA | 0xF0 | 0xCC) =
                        /// 0x01, the byte found in 66185 = 0x00010289.
                        /// </summary>
                        DPSOON = 66185,
                        DPSONA = 134281,
                        PSON = 196778,
                        SDPONA = 265352,
                        DPON = 327849,
                        PDSXNON = 395365,
                        PDSAON = 459461,
                        SDPNAA = 528136,
                        PDSXON = 590405,
                        DPNA = 656169,
                        PSDNAON = 723754,
                        SPNA = 787236,
                        PDSNAON = 854821,
                        PDSONON = 919717,
                        PN = 983041,
                        PDSONA = 1051781,
                        NOTSRCERASE = 1114278,
                        SDPXNON = 1181800,
                        SDPAON = 1245896,
                        DPSXNON = 1312873,
                        DPSAON = 1376969,
                        PSDPSANAXX = 1465546,
                        SSPXDSXAXN = 1514836,
                        SPXPDXA = 1576281,
                        SDPSANAXN = 1645768,
                        PDSPAOX = 1705669,
                        SDPSXAXN = 1771368,
                        PSDPAOX = 1836746,
                        DSPDXAXN = 1902438,
                        PDSOX = 1966501,
                        PDSOAN = 2032517,
                        DPSNAA = 2101001,
                        SDPXON = 2163272,
                        DSNA = 2229030,
                        SPDNAON = 2296612,
                        SPXDSXA = 2362709,
                        PDSPANAXN = 2432197,
                        SDPSAOX = 2492104,
                        SDPSXNOX = 2562152,
                        DPSXA = 2622313,
                        PSDPSAOXXN = 2692810,
                        DPSANA = 2755785,
                        SSPXPDXAXN = 2825560,
                        SPDSOAX = 2885508,
                        PSDNOX = 2950666,
                        PSDPXOX = 3016266,
                        PSDNOAN = 3083818,
                        PSNA = 3146538,
                        SDPNAON = 3214120,
                        SDPSOOX = 3278472,
                        /// <summary>
                        /// Table byte 0x33 is ~0xCC: the inverted source, with pattern and
                        /// destination ignored.
                        /// </summary>
                        NOTSRCCOPY = 3342344,
                        SPDSAOX = 3409604,
                        SPDSXNOX = 3479652,
                        SDPOX = 3539368,
                        SDPOAN = 3605384,
                        PSDPOAX = 3671946,
                        SPDNOX = 3737092,
                        SPDSXOX = 3802692,
                        SPDNOAN = 3870244,
                        PSX = 3932234,
                        SPDSONOX = 4004004,
                        SPDSNAOX = 4070180,
                        PSAN = 4129002,
                        PSDNAA = 4198154,
                        DPSXON = 4260425,
                        SDXPDXA = 4328797,
                        SPDSANAXN = 4398276,
                        /// <summary>
                        /// 0xCC &amp; ~0xAA = 0x44, so 4457256 = 0x00440328; source bits survive
                        /// only where the destination bit is clear.
                        /// </summary>
                        SRCERASE = 4457256,
                        DPSNAON = 4524841,
                        DSPDAOX = 4589254,
                        PSDPXAXN = 4654954,
                        SDPXA = 4719464,
                        PDSPDAOXXN = 4789957,
                        DPSDOAX = 4851593,
                        PDSNOX = 4916741,
                        SDPANA = 4984008,
                        SSPXDSXOXN = 5052756,
                        PDSPXOX = 5113413,
                        PDSNOAN = 5180965,
                        PDNA = 5243685,
                        DSPNAON = 5311270,
                        DPSDAOX = 5375689,
                        SPDSXAXN = 5441380,
                        DPSONON = 5507241,
                        /// <summary>
                        /// Table byte 0x55 is ~0xAA: the destination inverted, with source and
                        /// pattern ignored.
                        /// </summary>
                        DSTINVERT = 5570569,
                        DPSOX = 5636521,
                        DPSOAN = 5702537,
                        PDSPOAX = 5769093,
                        DPSNOX = 5834249,
                        /// <summary>
                        /// 0xF0 ^ 0xAA = 0x5A: the pattern XORed onto the destination.
                        /// </summary>
                        PATINVERT = 5898313,
                        DPSDONOX = 5970089,
                        DPSDXOX = 6030921,
                        DPSNOAN = 6098473,
                        DPSDNAOX = 6167337,
                        DPAN = 6226153,
                        PDSXA = 6292325,
                        DSPDSAOXXN = 6362822,
                        DSPDOAX = 6424454,
                        SDPNOX = 6489608,
                        SDPSOAX = 6555528,
                        DSPNOX = 6620678,
                        /// <summary>
                        /// 0xCC ^ 0xAA = 0x66, so 6684742 = 0x00660046.
                        /// </summary>
                        SRCINVERT = 6684742,
                        SDPSONOX = 6756520,
                        DSPDSONOXXN = 6838438,
                        PDSXXN = 6881605,
                        DPSAX = 6947305,
                        PSDPSOAXXN = 7018378,
                        SDPAX = 7078376,
                        PDSPDOAXXN = 7149445,
                        SDPSNOAX = 7216680,
                        PDXNAN = 7277669,
                        PDSANA = 7343301,
                        SSDXPDXAXN = 7413084,
                        SDPSXOX = 7472712,
                        SDPNOAN = 7540264,
                        DSPDXOX = 7603782,
                        DSPNOAN = 7671334,
                        SDPSNAOX = 7740200,
                        DSAN = 7799014,
                        PDSAX = 7864805,
                        DSPDSOAXXN = 7935878,
                        DPSDNOAX = 8003113,
                        SDPXNAN = 8064104,
                        SPDSNOAX = 8134180,
                        DPSXNAN = 8195177,
                        SPXDSXO = 8259925,
                        DPSAAN = 8324041,
                        DPSAA = 8389609,
                        SPXDSXON = 8456565,
                        DPSXNA = 8522825,
                        SPDSNOAXN = 8592900,
                        SDPXNA = 8653896,
                        PDSPNOAXN = 8723973,
                        DSPDSOAXX = 8787878,
                        PDSAXN = 8847813,
                        /// <summary>
                        /// 0xCC &amp; 0xAA = 0x88.
                        /// </summary>
                        SRCAND = 8913094,
                        SDPSNAOXN = 8985352,
                        DSPNOA = 9047558,
                        DSPDXOXN = 9111142,
                        SDPNOA = 9178632,
                        SDPSXOXN = 9242216,
                        SSDXPDXAX = 9313660,
                        PDSANAN = 9374949,
                        PDSXNA = 9440325,
                        SDPSNOAXN = 9510408,
                        DPSDPOAXX = 9574313,
                        SPDAXN = 9634244,
                        PSDPSOAXX = 9705386,
                        DPSAXN = 9765321,
                        DPSXX = 9830761,
                        PSDPSONOXX = 9918602,
                        SDPSONOXN = 9967752,
                        DSXN = 10027110,
                        DPSNAX = 10094345,
                        SDPSOAXN = 10160040,
                        SPDNAX = 10225412,
                        DSPDOAXN = 10291110,
                        DSPDSAOXX = 10360550,
                        PDSXAN = 10421061,
                        DPA = 10485961,
                        PDSPNAOXN = 10558213,
                        DPSNOA = 10620425,
                        DPSDXOXN = 10684009,
                        PDSPONOXN = 10754181,
                        PDXN = 10813541,
                        DSPNAX = 10880774,
                        PDSPOAXN = 10946469,
                        DPSOA = 11010985,
                        DPSOXN = 11075977,
                        /// <summary>
                        /// Table byte 0xAA equals D itself, so this operation leaves the
                        /// destination unchanged; 11141161 = 0x00AA0029.
                        /// </summary>
                        D = 11141161,
                        DPSONO = 11208841,
                        SPDSXAX = 11274052,
                        DPSDAOXN = 11339497,
                        DSPNAO = 11406086,
                        DPNO = 11469353,
                        PDSNOA = 11537925,
                        PDSPXOXN = 11601509,
                        SSPXDSXOX = 11671924,
                        SDPANAN = 11734248,
                        PSDNAX = 11798282,
                        DPSDOAXN = 11863977,
                        DPSDPAOXX = 11933417,
                        SDPXAN = 11993928,
                        PSDPXAX = 12060490,
                        DSPDAOXN = 12125926,
                        DPSNAO = 12192521,
                        /// <summary>
                        /// ~0xCC | 0xAA = 0xBB.
                        /// </summary>
                        MERGEPAINT = 12255782,
                        SPDSANAX = 12328164,
                        SDXPDXAN = 12389757,
                        DPSXO = 12452457,
                        DPSANO = 12519625,
                        /// <summary>
                        /// 0xF0 &amp; 0xCC = 0xC0.
                        /// </summary>
                        MERGECOPY = 12583114,
                        SPDSNAOXN = 12655364,
                        SPDSONOXN = 12720260,
                        PSXN = 12779626,
                        SPDNOA = 12848644,
                        SPDSXOXN = 12912228,
                        SDPNAX = 12977928,
                        PSDPOAXN = 13043626,
                        SDPOA = 13108136,
                        SPDOXN = 13173124,
                        DPSDXAX = 13240137,
                        SPDSAOXN = 13305572,
                        /// <summary>
                        /// Table byte 0xCC is S unchanged: a plain copy of the source over the
                        /// destination.
                        /// </summary>
                        SRCCOPY = 13369376,
                        SDPONO = 13437064,
                        SDPNAO = 13503240,
                        SPNO = 13566500,
                        PSDNOA = 13635082,
                        PSDPXOXN = 13698666,
                        PDSNAX = 13764357,
                        SPDSOAXN = 13830052,
                        SSPXPDXAX = 13901176,
                        DPSANAN = 13962473,
                        PSDPSAOXX = 14030570,
                        DPSXAN = 14091081,
                        PDSPXAX = 14157637,
                        SDPSAOXN = 14223080,
                        DPSDANAX = 14294249,
                        SPXDSXAN = 14355829,
                        SPDNAO = 14420740,
                        SDNO = 14484008,
                        SDPXO = 14549608,
                        SDPANO = 14616776,
                        PDSOA = 14680997,
                        PDSOXN = 14745989,
                        DSPDXAX = 14812998,
                        PSDPAOXN = 14878442,
                        SDPSXAX = 14944072,
                        PDSPAOXN = 15009509,
                        SDPSANAX = 15080680,
                        SPXPDXAN = 15142265,
                        SSPXDSXAX = 15211892,
                        DSPDSANAXXN = 15293670,
                        DPSAO = 15336169,
                        DPSXNO = 15403081,
                        SDPAO = 15467240,
                        SDPXNO = 15534152,
                        /// <summary>
                        /// 0xCC | 0xAA = 0xEE.
                        /// </summary>
                        SRCPAINT = 15597702,
                        SDPNOO = 15665672,
                        /// <summary>
                        /// Table byte 0xF0 is P unchanged: the pattern is copied, and source and
                        /// destination are ignored.
                        /// </summary>
                        PATCOPY = 15728673,
                        PDSONO = 15796357,
                        PDSNAO = 15862533,
                        PSNO = 15925802,
                        PSDNAO = 15993610,
                        PDNO = 16056869,
                        PDSXO = 16122469,
                        PDSANO = 16189637,
                        PDSAO = 16253669,
                        PDSXNO = 16320581,
                        DPO = 16384137,
                        /// <summary>
                        /// Spelled DPSnoo: ~0xCC | 0xF0 | 0xAA = 0xFB, matching 16452105 =
                        /// 0x00FB0A09.
                        /// </summary>
                        PATPAINT = 16452105,
                        PSO = 16515210,
                        PSDNOO = 16583178,
                        DPSOO = 16646825,
                        /// <summary>
                        /// Table byte 0xFF: every output bit is set; 16711778 = 0x00FF0062.
                        /// </summary>
                        WHITENESS = 16711778

                    }

                    /// <summary>
                    /// Symbols used in the raster-operation names: D, P and S are the destination,
                    /// pattern and source operands, and And, Not, Or and Xor are the operators
                    /// written as a, n, o and x.
                    /// </summary>
                    public enum WmfTernaryRasterOperationOperand
                    {
                        D = 0,
                        P = 1,
                        S = 2,
                        And = 3,
                        Not = 4,
                        Or = 5,
                        Xor = 6
                    }

                    /// <summary>
                    /// Left, Top and Noupdatecp are all 0, so HasFlag on any of them is always
                    /// true. Center (6) contains Right's bit 2 and Baseline (24) contains Bottom's
                    /// bit 8, so HasFlag(Right) is also true for Center and HasFlag(Bottom) is also
                    /// true for Baseline. Read each field by masking instead: compare value &amp;
                    /// Horizontal against Left, Right or Center, and value &amp; Vertical against
                    /// Top, Bottom or Baseline. For 30 (Center | Baseline), 30 &amp; 6 = 6 is
                    /// Center and 30 &amp; 24 = 24 is Baseline.
                    /// </summary>
                    [Flags]
                    public enum WmfTextAlignmentModeFlags
                    {
                        Noupdatecp = 0,
                        Left = 0,
                        Top = 0,
                        /// <summary>
                        /// Bit 0 lies outside both the Horizontal and Vertical masks, so it
                        /// combines with any alignment without changing either field.
                        /// </summary>
                        Updatecp = 1,
                        Right = 2,
                        Center = 6,
                        Bottom = 8,
                        Baseline = 24,
                        /// <summary>
                        /// Bit 8, which is also outside both masks.
                        /// </summary>
                        Rtlreading = 256,
                        /// <summary>
                        /// These two are masks, not alignments. Numerically, Horizontal equals
                        /// Center and Vertical equals Baseline, so ToString and equality cannot
                        /// tell a mask from the alignment that shares its value.
                        /// </summary>
                        Horizontal = 6,
                        Vertical = 24
                    }

                    /// <summary>
                    /// These use the same bit positions as the horizontal enum but with vertical
                    /// meanings. VTA_BOTTOM shares 2 with Right, VTA_CENTER shares 6 with Center,
                    /// and VTA_LEFT shares 8 with Bottom, so one stored value reads differently
                    /// depending on which enum it is cast to. VTA_TOP and VTA_RIGHT are both 0.
                    /// Without [Flags], a combined value prints as a bare number.
                    /// </summary>
                    public enum WmfVerticalTextAlignmentModeFlags
                    {
                        VTA_TOP = 0,
                        VTA_RIGHT = 0,
                        VTA_BOTTOM = 2,
                        VTA_CENTER = 6,
                        VTA_LEFT = 8,
                        VTA_BASELINE = 24
                    }
                }
            }
        }
}
