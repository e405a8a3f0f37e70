/*
 * Translates single-byte code points into other Unicode code points through a fixed table filled
 * once in the static constructor. MapCodePoint returns the table entry when there is one and the
 * input otherwise, so values outside the table pass through unchanged. After construction the
 * table is only read.
 */
using System.Collections.Generic;

internal static class SymbolMap
{
    /// <summary>
    /// Keys run from 0x20 to 0xFE with 0x7F absent, 222 in all; the values are the replacement code
    /// points.
    /// </summary>
    private static readonly Dictionary<int, int> symbolMap;
    static SymbolMap()
    {
        // The capacity equals the number of entries added below, so the dictionary never grows
        // while it is filled. Add throws on a repeated key, which would make the type fail to
        // initialize, so no key may appear twice.
        symbolMap = new Dictionary<int, int>(222);
        // The space maps to itself.
        symbolMap.Add(0x20, 0x20);
        // Many targets, such as 0x1F589 here, lie above 0xFFFF. In a UTF-16 string each of them
        // needs a surrogate pair rather than a single char.
        symbolMap.Add(0x21, 0x1f589);
        symbolMap.Add(0x22, 0x2702);
        symbolMap.Add(0x23, 0x2701);
        symbolMap.Add(0x24, 0x1f453);
        symbolMap.Add(0x25, 0x1f56d);
        symbolMap.Add(0x26, 0x1f56e);
        symbolMap.Add(0x27, 0x1f56f);
        symbolMap.Add(0x28, 0x1f57f);
        symbolMap.Add(0x29, 0x2706);
        symbolMap.Add(0x2a, 0x1f582);
        symbolMap.Add(0x2b, 0x1f583);
        symbolMap.Add(0x2c, 0x1f4ea);
        symbolMap.Add(0x2d, 0x1f4eb);
        symbolMap.Add(0x2e, 0x1f4ec);
        symbolMap.Add(0x2f, 0x1f4ed);
        symbolMap.Add(0x30, 0x1f4c1);
        symbolMap.Add(0x31, 0x1f4c2);
        symbolMap.Add(0x32, 0x1f4c4);
        symbolMap.Add(0x33, 0x1f5cf);
        symbolMap.Add(0x34, 0x1f5d0);
        symbolMap.Add(0x35, 0x1f5c4);
        symbolMap.Add(0x36, 0x231b);
        symbolMap.Add(0x37, 0x1f5ae);
        symbolMap.Add(0x38, 0x1f5b0);
        symbolMap.Add(0x39, 0x1f5b2);
        symbolMap.Add(0x3a, 0x1f5b3);
        symbolMap.Add(0x3b, 0x1f5b4);
        symbolMap.Add(0x3c, 0x1f5ab);
        symbolMap.Add(0x3d, 0x1f5ac);
        symbolMap.Add(0x3e, 0x2707);
        symbolMap.Add(0x3f, 0x270d);
        symbolMap.Add(0x40, 0x1f58e);
        symbolMap.Add(0x41, 0x270c);
        symbolMap.Add(0x42, 0x1f44c);
        symbolMap.Add(0x43, 0x1f44d);
        symbolMap.Add(0x44, 0x1f44e);
        symbolMap.Add(0x45, 0x261c);
        symbolMap.Add(0x46, 0x261e);
        symbolMap.Add(0x47, 0x261d);
        symbolMap.Add(0x48, 0x261f);
        symbolMap.Add(0x49, 0x1f590);
        symbolMap.Add(0x4a, 0x263a);
        symbolMap.Add(0x4b, 0x1f610);
        symbolMap.Add(0x4c, 0x2639);
        symbolMap.Add(0x4d, 0x1f4a3);
        symbolMap.Add(0x4e, 0x2620);
        symbolMap.Add(0x4f, 0x1f3f3);
        symbolMap.Add(0x50, 0x1f3f1);
        symbolMap.Add(0x51, 0x2708);
        symbolMap.Add(0x52, 0x263c);
        symbolMap.Add(0x53, 0x1f4a7);
        symbolMap.Add(0x54, 0x2744);
        symbolMap.Add(0x55, 0x1f546);
        symbolMap.Add(0x56, 0x271e);
        symbolMap.Add(0x57, 0x1f548);
        symbolMap.Add(0x58, 0x2720);
        symbolMap.Add(0x59, 0x2721);
        symbolMap.Add(0x5a, 0x262a);
        symbolMap.Add(0x5b, 0x262f);
        symbolMap.Add(0x5c, 0x950);
        symbolMap.Add(0x5d, 0x2638);
        // Keys 0x5E to 0x69 map to the consecutive run 0x2648 to 0x2653.
        symbolMap.Add(0x5e, 0x2648);
        symbolMap.Add(0x5f, 0x2649);
        symbolMap.Add(0x60, 0x264a);
        symbolMap.Add(0x61, 0x264b);
        symbolMap.Add(0x62, 0x264c);
        symbolMap.Add(0x63, 0x264d);
        symbolMap.Add(0x64, 0x264e);
        symbolMap.Add(0x65, 0x264f);
        symbolMap.Add(0x66, 0x2650);
        symbolMap.Add(0x67, 0x2651);
        symbolMap.Add(0x68, 0x2652);
        symbolMap.Add(0x69, 0x2653);
        symbolMap.Add(0x6a, 0x1f670);
        symbolMap.Add(0x6b, 0x1f675);
        symbolMap.Add(0x6c, 0x25cf);
        symbolMap.Add(0x6d, 0x1f53e);
        symbolMap.Add(0x6e, 0x25a0);
        symbolMap.Add(0x6f, 0x25a1);
        symbolMap.Add(0x70, 0x1f790);
        symbolMap.Add(0x71, 0x2751);
        symbolMap.Add(0x72, 0x2752);
        symbolMap.Add(0x73, 0x2b27);
        symbolMap.Add(0x74, 0x29eb);
        symbolMap.Add(0x75, 0x25c6);
        symbolMap.Add(0x76, 0x2756);
        symbolMap.Add(0x77, 0x2b25);
        symbolMap.Add(0x78, 0x2327);
        symbolMap.Add(0x79, 0x2bb9);
        symbolMap.Add(0x7a, 0x2318);
        symbolMap.Add(0x7b, 0x1f3f5);
        symbolMap.Add(0x7c, 0x1f3f6);
        symbolMap.Add(0x7d, 0x1f676);
        symbolMap.Add(0x7e, 0x1f677);
        // There is no entry for 0x7F, so MapCodePoint returns it unchanged.
        symbolMap.Add(0x80, 0x24ea);
        // Keys 0x81 to 0x8A map to the consecutive run 0x2460 to 0x2469; for example, 0x83 gives
        // 0x2462.
        symbolMap.Add(0x81, 0x2460);
        symbolMap.Add(0x82, 0x2461);
        symbolMap.Add(0x83, 0x2462);
        symbolMap.Add(0x84, 0x2463);
        symbolMap.Add(0x85, 0x2464);
        symbolMap.Add(0x86, 0x2465);
        symbolMap.Add(0x87, 0x2466);
        symbolMap.Add(0x88, 0x2467);
        symbolMap.Add(0x89, 0x2468);
        symbolMap.Add(0x8a, 0x2469);
        symbolMap.Add(0x8b, 0x24ff);
        // Keys 0x8C to 0x95 map to 0x2776 to 0x277F in order.
        symbolMap.Add(0x8c, 0x2776);
        symbolMap.Add(0x8d, 0x2777);
        symbolMap.Add(0x8e, 0x2778);
        symbolMap.Add(0x8f, 0x2779);
        symbolMap.Add(0x90, 0x277a);
        symbolMap.Add(0x91, 0x277b);
        symbolMap.Add(0x92, 0x277c);
        symbolMap.Add(0x93, 0x277d);
        symbolMap.Add(0x94, 0x277e);
        symbolMap.Add(0x95, 0x277f);
        // Keys 0x96 to 0x9D do not map in order: 0x96 gives 0x1F662 but 0x97 gives 0x1F660. These
        // entries therefore cannot be replaced by an offset.
        symbolMap.Add(0x96, 0x1f662);
        symbolMap.Add(0x97, 0x1f660);
        symbolMap.Add(0x98, 0x1f661);
        symbolMap.Add(0x99, 0x1f663);
        symbolMap.Add(0x9a, 0x1f65e);
        symbolMap.Add(0x9b, 0x1f65c);
        symbolMap.Add(0x9c, 0x1f65d);
        symbolMap.Add(0x9d, 0x1f65f);
        symbolMap.Add(0x9e, 0xb7);
        symbolMap.Add(0x9f, 0x2022);
        symbolMap.Add(0xa0, 0x25aa);
        symbolMap.Add(0xa1, 0x26aa);
        symbolMap.Add(0xa2, 0x1f786);
        symbolMap.Add(0xa3, 0x1f788);
        symbolMap.Add(0xa4, 0x25c9);
        symbolMap.Add(0xa5, 0x25ce);
        symbolMap.Add(0xa6, 0x1f53f);
        // 0xA7 maps to 0x25AA, just as 0xA0 does. The table is not one-to-one, so it cannot be
        // inverted without losing a key.
        symbolMap.Add(0xa7, 0x25aa);
        symbolMap.Add(0xa8, 0x25fb);
        symbolMap.Add(0xa9, 0x1f7c2);
        symbolMap.Add(0xaa, 0x2726);
        symbolMap.Add(0xab, 0x2605);
        symbolMap.Add(0xac, 0x2736);
        symbolMap.Add(0xad, 0x2734);
        symbolMap.Add(0xae, 0x2739);
        symbolMap.Add(0xaf, 0x2735);
        symbolMap.Add(0xb0, 0x2bd0);
        symbolMap.Add(0xb1, 0x2316);
        symbolMap.Add(0xb2, 0x27e1);
        symbolMap.Add(0xb3, 0x2311);
        symbolMap.Add(0xb4, 0x2bd1);
        symbolMap.Add(0xb5, 0x272a);
        symbolMap.Add(0xb6, 0x2730);
        // Keys 0xB7 to 0xC2 map to the consecutive run 0x1F550 to 0x1F55B.
        symbolMap.Add(0xb7, 0x1f550);
        symbolMap.Add(0xb8, 0x1f551);
        symbolMap.Add(0xb9, 0x1f552);
        symbolMap.Add(0xba, 0x1f553);
        symbolMap.Add(0xbb, 0x1f554);
        symbolMap.Add(0xbc, 0x1f555);
        symbolMap.Add(0xbd, 0x1f556);
        symbolMap.Add(0xbe, 0x1f557);
        symbolMap.Add(0xbf, 0x1f558);
        symbolMap.Add(0xc0, 0x1f559);
        symbolMap.Add(0xc1, 0x1f55a);
        symbolMap.Add(0xc2, 0x1f55b);
        // Keys 0xC3 to 0xCA map to 0x2BB0 to 0x2BB7 in order.
        symbolMap.Add(0xc3, 0x2bb0);
        symbolMap.Add(0xc4, 0x2bb1);
        symbolMap.Add(0xc5, 0x2bb2);
        symbolMap.Add(0xc6, 0x2bb3);
        symbolMap.Add(0xc7, 0x2bb4);
        symbolMap.Add(0xc8, 0x2bb5);
        symbolMap.Add(0xc9, 0x2bb6);
        symbolMap.Add(0xca, 0x2bb7);
        symbolMap.Add(0xcb, 0x1f66a);
        symbolMap.Add(0xcc, 0x1f66b);
        symbolMap.Add(0xcd, 0x1f655);
        symbolMap.Add(0xce, 0x1f654);
        symbolMap.Add(0xcf, 0x1f657);
        symbolMap.Add(0xd0, 0x1f656);
        symbolMap.Add(0xd1, 0x1f650);
        symbolMap.Add(0xd2, 0x1f651);
        symbolMap.Add(0xd3, 0x1f652);
        symbolMap.Add(0xd4, 0x1f653);
        symbolMap.Add(0xd5, 0x232b);
        symbolMap.Add(0xd6, 0x2326);
        // In this group of four, the middle two targets are swapped relative to key order: 0x2B98,
        // 0x2B9A, 0x2B99, 0x2B9B. Several groups below follow the same pattern, so each entry must
        // stay exactly as written.
        symbolMap.Add(0xd7, 0x2b98);
        symbolMap.Add(0xd8, 0x2b9a);
        symbolMap.Add(0xd9, 0x2b99);
        symbolMap.Add(0xda, 0x2b9b);
        symbolMap.Add(0xdb, 0x2b88);
        symbolMap.Add(0xdc, 0x2b8a);
        symbolMap.Add(0xdd, 0x2b89);
        symbolMap.Add(0xde, 0x2b8b);
        symbolMap.Add(0xdf, 0x1f868);
        symbolMap.Add(0xe0, 0x1f86a);
        symbolMap.Add(0xe1, 0x1f869);
        symbolMap.Add(0xe2, 0x1f86b);
        symbolMap.Add(0xe3, 0x1f86c);
        symbolMap.Add(0xe4, 0x1f86d);
        symbolMap.Add(0xe5, 0x1f86f);
        symbolMap.Add(0xe6, 0x1f86e);
        symbolMap.Add(0xe7, 0x1f878);
        symbolMap.Add(0xe8, 0x1f87a);
        symbolMap.Add(0xe9, 0x1f879);
        symbolMap.Add(0xea, 0x1f87b);
        symbolMap.Add(0xeb, 0x1f87c);
        symbolMap.Add(0xec, 0x1f87d);
        symbolMap.Add(0xed, 0x1f87f);
        symbolMap.Add(0xee, 0x1f87e);
        // Keys 0xEF to 0xF2 map to 0x21E6, 0x21E8, 0x21E7 and 0x21E9, again not in key order.
        symbolMap.Add(0xef, 0x21e6);
        symbolMap.Add(0xf0, 0x21e8);
        symbolMap.Add(0xf1, 0x21e7);
        symbolMap.Add(0xf2, 0x21e9);
        symbolMap.Add(0xf3, 0x2b04);
        symbolMap.Add(0xf4, 0x21f3);
        symbolMap.Add(0xf5, 0x2b00);
        symbolMap.Add(0xf6, 0x2b01);
        symbolMap.Add(0xf7, 0x2b03);
        symbolMap.Add(0xf8, 0x2b02);
        symbolMap.Add(0xf9, 0x1f8ac);
        symbolMap.Add(0xfa, 0x1f8ad);
        symbolMap.Add(0xfb, 0x1f5f6);
        symbolMap.Add(0xfc, 0x2714);
        symbolMap.Add(0xfd, 0x1f5f7);
        symbolMap.Add(0xfe, 0x1f5f9);
    }
    /// <summary>
    /// A single lookup. A missing key, whether negative, 0x7F or above 0xFE, returns the argument
    /// itself; for example, 0x41 gives 0x270C and 0x100 gives 0x100.
    /// </summary>
    internal static int MapCodePoint(int codePoint)
    {
        int mapped;
        if (!symbolMap.TryGetValue(codePoint, out mapped))
        {
            return codePoint;
        }
        return mapped;
    }
}
