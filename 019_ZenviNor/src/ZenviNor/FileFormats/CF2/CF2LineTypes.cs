/*
 * Line type codes in three bands: 0 to 4, then 0x28 to 0x2E (40 to 46), then Perforator at 0x63
 * (99).
 */
namespace ZenviNor.FileFormats.CF2
{
    public enum CF2LineTypes
    {
        AlignmentMark = 0x00,

        Cutting = 0x01,

        Scoring = 0x02,

        PunchingRuler = 0x03,

        CombinedCuttingStrip = 0x04,

        /// <summary>
        /// From here the codes jump to 0x28, leaving 5 to 39 unnamed.
        /// </summary>
        InstructionsUseCSElements = 0x28,

        CornerPunchingKnife = 0x29,

        PunchingKnife = 0x2A,

        AppliedButNotBurned = 0x2B,

        BurnedButNotCarryRulers = 0x2C,

        WavyKnifeWithSymmetricWave = 0x2D,

        Dimensions = 0x2E,

        Perforator = 0x63
    }
}
