/// <summary>
/// Keeps a running 32-bit checksum register that is fed one byte at a time through a lookup table.
/// Each step shifts the register right by eight bits and XORs in the entry chosen by its low byte.
/// Reset loads the register with all bits set and must run before the first update. Update and
/// UpdateRepeated then feed bytes, and GetValue reads the result at any point without changing the
/// register. UpdateRepeated handles a run of one byte value four bytes per pass and ends with the
/// same register as that many Update calls.
/// </summary>
internal sealed class Crc32Calculator
{
    /// <summary>
    /// Zero after construction. Only Reset sets the all-ones starting value.
    /// </summary>
    private uint crc;

    public Crc32Calculator()
    {
    }

    /// <summary>
    /// Entries are indexed by a byte value. Each byte step XORs one entry into the register after
    /// it is shifted right by eight.
    /// </summary>
    private static readonly uint[] table = new uint[]
                                              {
                                                  0u, 3072180484u, 1849393673u, 3643163405u, 3698721811u, 1802224919u,
                                                  2991425050u, 89147166u,
                                                  3102541862u, 267438370u, 3604384303u, 1640713003u, 1687882805u,
                                                  3548826929u, 178294332u,
                                                  3183300408u, 1893405004u, 3351695432u, 518034245u, 2851951169u,
                                                  2897024351u, 464573531u,
                                                  3264649046u, 1972065874u, 3358988650u, 2133579886u, 2785909603u,
                                                  286284391u, 339746169u,
                                                  2740837501u, 2054922096u, 3446038132u, 3770033048u, 1470882460u,
                                                  2391646609u, 965763221u,
                                                  1019225995u, 2346575503u, 1392223618u, 3857081478u, 1482369982u,
                                                  4014402234u, 912304567u,
                                                  2172479667u, 2217553837u, 858844841u, 3927354788u, 1561029792u,
                                                  2423075540u, 661713872u,
                                                  4267094237u, 1229681113u, 1276851911u, 4211537859u, 572568782u,
                                                  2503833034u, 679492338u,
                                                  2677930998u, 1186707707u, 4054219263u, 4109778657u, 1139539941u,
                                                  2597174504u, 768638444u,
                                                  2003863092u, 3228387120u, 424346685u, 2924922169u, 2869330471u,
                                                  471548707u, 3309109294u,
                                                  1914749226u, 3483209234u, 2021674774u, 2712013851u, 381406495u,
                                                  334203393u, 2767604485u,
                                                  2110785544u, 3402483980u, 128685944u, 2964739708u, 1771050353u,
                                                  3733836917u, 3688731499u,
                                                  1824543343u, 3051753826u, 50057318u, 3209076574u, 140205658u,
                                                  3514637655u, 1717623891u,
                                                  1664129869u, 3559742025u, 218831172u, 3122059328u, 2546378156u,
                                                  551249064u, 4194117541u,
                                                  1323361953u, 1269866943u, 4239220923u, 629875638u, 2459361970u,
                                                  791391626u, 2553703566u,
                                                  1091579779u, 4128108167u, 4083001753u, 1145071773u, 2640718736u,
                                                  712764052u, 3877483744u,
                                                  1342207460u, 2300983017u, 1044117485u, 996913395u, 2356572663u,
                                                  1431319290u, 3796759550u,
                                                  1609612486u, 3907878338u, 835403471u, 2262237131u, 2206644437u,
                                                  882604497u, 3988601564u,
                                                  1520499672u, 4007660649u, 1509805421u, 2161872480u, 935743332u,
                                                  848693370u, 2240530814u,
                                                  1554877043u, 3954199415u, 1443693647u, 3775972683u, 943097414u,
                                                  2401978178u, 2323316828u,
                                                  1030144344u, 3829432917u, 1398621009u, 2654674213u, 690412577u,
                                                  4026572588u, 1193106984u,
                                                  1112348982u, 4115716146u, 745970495u, 2607503931u, 651564291u,
                                                  2446054407u, 1223530250u,
                                                  4293940750u, 4204794128u, 1304285204u, 2493223705u, 596005405u,
                                                  240529393u, 3108761333u,
                                                  1617800696u, 3614469372u, 3525323746u, 1698556646u, 3155929579u,
                                                  184969455u, 3065718743u,
                                                  27715283u, 3632309726u, 1872585946u, 1791828932u, 3721454272u,
                                                  83272141u, 3018547401u,
                                                  2123185853u, 3381723065u, 280411316u, 2813033904u, 2734373550u,
                                                  367459242u, 3435182247u,
                                                  2078112163u, 3328194203u, 1904080799u, 2824582290u, 524711318u,
                                                  437662344u, 2903241612u,
                                                  1949151361u, 3274731909u, 2576386653u, 781011801u, 4155181140u,
                                                  1085720912u, 1172737614u,
                                                  4076556106u, 735906887u, 2629881155u, 561873531u, 2522891135u,
                                                  1329987698u, 4166762870u,
                                                  4245390952u, 1242974060u, 2469397601u, 606979429u, 3914046225u,
                                                  1582717461u, 2272270616u,
                                                  812505116u, 893230850u, 2183159302u, 1527127307u, 3961248783u,
                                                  1369871159u, 3871035955u,
                                                  1067258174u, 2290143290u, 2379257636u, 986535456u, 3823834413u,
                                                  1425462313u, 2032576965u,
                                                  3459999937u, 387787724u, 2684414664u, 2773528022u, 307064018u,
                                                  3412799455u, 2088169179u,
                                                  3251347939u, 1993760999u, 2951750634u, 418243310u, 498968048u,
                                                  2862638324u, 1938171897u,
                                                  3298551549u, 167622793u, 3202382221u, 1741044352u, 3504077700u,
                                                  3582704794u, 1654029726u,
                                                  3148889747u, 212729751u, 2970661039u, 101544363u, 3744150182u,
                                                  1748431778u, 1835447484u,
                                                  3665524152u, 56440501u, 3024156593u
                                              };

    internal void Reset()
    {
        // All ones, so leading zero bytes still change the register. Entry 0 of the table is 0, so
        // starting from zero, any run of zero bytes would leave the register at zero.
        crc = uint.MaxValue;
    }

    internal int GetValue()
    {
        // Reads without touching crc, so it can be called between updates. The register is passed
        // through BitCounter.Transform, cast to int, and has all its bits inverted.
        return ~(int) BitCounter.Transform(crc);
    }

    internal void Update(byte value)
    {
        // The low byte of crc XORed with the input picks the table entry. For example, from a
        // register of 0, Update(0) picks entry 0, which is 0, so the register stays 0.
        crc = (crc >> 8) ^ table[(byte) (crc ^ value)];
    }

    internal void UpdateRepeated(byte value, int count)
    {
        // Copies value into all four bytes. For value 0xAB the pair is 0xABAB and the pattern is
        // 0xABABABAB.
        uint pair = (((uint) value) << 8) | ((uint) value);
        uint pattern = (pair << 16) | pair;
        while (count >= 4)
        {
            // XORing the whole pattern in first and then stepping four times on the low byte
            // matches four Update(value) calls. After each shift, the bytes still to be processed
            // already carry their copy of value, so each table index equals the one Update would
            // compute.
            crc ^= pattern;
            crc = (crc >> 8) ^ table[(byte) crc];
            crc = (crc >> 8) ^ table[(byte) crc];
            crc = (crc >> 8) ^ table[(byte) crc];
            crc = (crc >> 8) ^ table[(byte) crc];
            // Each pass consumes four bytes of the run.
            int remaining = count - 4;
            count = remaining;
        }

        // For a non-negative count the loop leaves 0 to 3 bytes, which this switch finishes one
        // byte at a time. For example, count 10 runs the loop twice (8 bytes) and then takes case
        // 2; count 0 leaves the register unchanged.
        switch (count & 3)
        {
            case 0:
                break;
            case 1:
                Update(value);
                break;
            case 2:
                Update(value);
                Update(value);
                break;
            case 3:
                Update(value);
                Update(value);
                Update(value);
                break;
        }
    }
}
