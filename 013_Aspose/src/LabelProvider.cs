internal sealed partial class LabelProvider : ICharStringConverter {

    /// <summary>
    /// Looks up a string in two steps. The symbol picks one case, then the index picks one integer
    /// key in that case, and the key is passed to StringTable.d. Each case has its own valid index
    /// range. Most allow 0 to 1, and some allow up to 0 to 24. For example, ToText('♥', 1) returns
    /// StringTable.d(2013282661), and ToText('♥', 2) returns string.Empty. A symbol with no case
    /// goes to IyiFd, and the index plays no part there.
    /// </summary>
    public string ToText(char symbol, int index) {
        // This empty start value is what the method returns when the inner switch finds no
        // matching index. That covers any negative index and any index past the last listed case,
        // so callers get an empty string rather than an exception.
        string result = string.Empty;
        // Matching is by exact UTF-16 code unit, with no case folding or normalisation. Upper and
        // lower case letters are separate cases, and combining marks only match when passed as
        // single characters. Case order does not affect which case matches, and a second label for
        // the same character would not compile.
        switch (symbol) {
            // Like almost every case below, this one lists indices 0 and 1 only, so any other
            // index returns string.Empty.
            case '♫':
                switch (index) {
                    case 0: result = StringTable.d(2013282989); break;
                    case 1: result = StringTable.d(2013282948); break;
                }
                return result;
            // Index 0 or 1 selects one of two keys. For example, index 1 gives
            // StringTable.d(2013282661), and index 5 gives the empty start value.
            case '♥':
                switch (index) {
                    case 0: result = StringTable.d(2013282673); break;
                    case 1: result = StringTable.d(2013282661); break;
                }
                return result;
            // Two indices are listed, 0 and 1. Anything else returns the empty string set before
            // the outer switch.
            case '♣':
                switch (index) {
                    case 0: result = StringTable.d(2013282654); break;
                    case 1: result = StringTable.d(2013282629); break;
                }
                return result;
            // This case has only indices 0 and 1. The early return keeps control from reaching any
            // later case.
            case '♠':
                switch (index) {
                    case 0: result = StringTable.d(2013282609); break;
                    case 1: result = StringTable.d(2013282597); break;
                }
                return result;
            // Indices 0 and 1 map to two distinct keys, and no other index is listed here.
            case '♂':
                switch (index) {
                    case 0: result = StringTable.d(2013282590); break;
                    case 1: result = StringTable.d(2013282565); break;
                }
                return result;
            // Only indices 0 and 1 are listed. Index 2 or -1 leaves result empty and returns it.
            case '♀':
                switch (index) {
                    case 0: result = StringTable.d(2013282568); break;
                    case 1: result = StringTable.d(2013282813); break;
                }
                return result;
            // This case has two entries, 0 and 1. Other indices return string.Empty.
            case '☼':
                switch (index) {
                    case 0: result = StringTable.d(2013282785); break;
                    case 1: result = StringTable.d(2013282771); break;
                }
                return result;
            // Indices 0 and 1 pick their keys, and any other index gives the empty string.
            case '☻':
                switch (index) {
                    case 0: result = StringTable.d(2013282777); break;
                    case 1: result = StringTable.d(2013282736); break;
                }
                return result;
            // There are two entries, 0 and 1. Distinct characters that look alike, like the one in
            // the case above, are matched separately because matching is by code unit.
            case '☺':
                switch (index) {
                    case 0: result = StringTable.d(2013282735); break;
                    case 1: result = StringTable.d(2013282719); break;
                }
                return result;
            // Only indices 0 and 1 are listed for this character.
            case '◦':
                switch (index) {
                    case 0: result = StringTable.d(2013282422); break;
                    case 1: result = StringTable.d(2013282407); break;
                }
                return result;
            // Index 0 or 1 selects a key, and every other index falls through the inner switch to
            // the empty string.
            case '◙':
                switch (index) {
                    case 0: result = StringTable.d(2013282389); break;
                    case 1: result = StringTable.d(2013282373); break;
                }
                return result;
            // Two entries, 0 and 1. Other indices return the empty start value.
            case '◘':
                switch (index) {
                    case 0: result = StringTable.d(2013282362); break;
                    case 1: result = StringTable.d(2013282326); break;
                }
                return result;
            // Indices 0 and 1 each map to a distinct key, and anything else returns string.Empty.
            case '●':
                switch (index) {
                    case 0: result = StringTable.d(2013282310); break;
                    case 1: result = StringTable.d(2013282315); break;
                }
                return result;
            // This case lists only indices 0 and 1.
            case '○':
                switch (index) {
                    case 0: result = StringTable.d(2013282553); break;
                    case 1: result = StringTable.d(2013282538); break;
                }
                return result;
            // Two indices, 0 and 1. An unmatched index leaves result as string.Empty.
            case '◄':
                switch (index) {
                    case 0: result = StringTable.d(2013282520); break;
                    case 1: result = StringTable.d(2013282491); break;
                }
                return result;
            // Index 0 or 1 selects a key, and other values return the empty string.
            case '▼':
                switch (index) {
                    case 0: result = StringTable.d(2013282477); break;
                    case 1: result = StringTable.d(2013282445); break;
                }
                return result;
            // Only indices 0 and 1 appear here.
            case '►':
                switch (index) {
                    case 0: result = StringTable.d(2013286271); break;
                    case 1: result = StringTable.d(2013286239); break;
                }
                return result;
            // There are two entries, 0 and 1. Any other index returns string.Empty without error.
            case '▲':
                switch (index) {
                    case 0: result = StringTable.d(2013286209); break;
                    case 1: result = StringTable.d(2013286179); break;
                }
                return result;
            // Indices 0 and 1 are listed, and others fall to the empty result.
            case '▬':
                switch (index) {
                    case 0: result = StringTable.d(2013286165); break;
                    case 1: result = StringTable.d(2013286158); break;
                }
                return result;
            // Two entries; an index outside 0 to 1 gives string.Empty.
            case '▫':
                switch (index) {
                    case 0: result = StringTable.d(2013286399); break;
                    case 1: result = StringTable.d(2013286368); break;
                }
                return result;
            // Only indices 0 and 1 map to keys here.
            case '▪':
                switch (index) {
                    case 0: result = StringTable.d(2013286363); break;
                    case 1: result = StringTable.d(2013286348); break;
                }
                return result;
            // Index 0 or 1 selects a key, and other indices return the empty start value.
            case '□':
                switch (index) {
                    case 0: result = StringTable.d(2013286311); break;
                    case 1: result = StringTable.d(2013286312); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case '■':
                switch (index) {
                    case 0: result = StringTable.d(2013286278); break;
                    case 1: result = StringTable.d(2013286004); break;
                }
                return result;
            // Indices 0 and 1 are listed, and anything else returns string.Empty.
            case '▓':
                switch (index) {
                    case 0: result = StringTable.d(2013285988); break;
                    case 1: result = StringTable.d(2013285974); break;
                }
                return result;
            // Two entries; indices other than 0 and 1 return the empty string.
            case '▒':
                switch (index) {
                    case 0: result = StringTable.d(2013285958); break;
                    case 1: result = StringTable.d(2013285962); break;
                }
                return result;
            // Only indices 0 and 1 appear for this character.
            case '░':
                switch (index) {
                    case 0: result = StringTable.d(2013285944); break;
                    case 1: result = StringTable.d(2013285930); break;
                }
                return result;
            // Index 0 or 1 picks one of two keys, and other values give string.Empty.
            case '⌡':
                switch (index) {
                    case 0: result = StringTable.d(2013285915); break;
                    case 1: result = StringTable.d(2013286132); break;
                }
                return result;
            // This case has two entries, 0 and 1, and other indices return empty.
            case '⌠':
                switch (index) {
                    case 0: result = StringTable.d(2013286117); break;
                    case 1: result = StringTable.d(2013286099); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '⌐':
                switch (index) {
                    case 0: result = StringTable.d(2013286080); break;
                    case 1: result = StringTable.d(2013286073); break;
                }
                return result;
            // There are two keys, at indices 0 and 1. An unmatched index returns the empty start
            // value.
            case '⊗':
                switch (index) {
                    case 0: result = StringTable.d(2013286037); break;
                    case 1: result = StringTable.d(2013286030); break;
                }
                return result;
            // Only indices 0 and 1 are listed here.
            case '⊕':
                switch (index) {
                    case 0: result = StringTable.d(2013285756); break;
                    case 1: result = StringTable.d(2013285741); break;
                }
                return result;
            // Index 0 or 1 selects a key, and other indices give string.Empty.
            case '⊇':
                switch (index) {
                    case 0: result = StringTable.d(2013285722); break;
                    case 1: result = StringTable.d(2013285687); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case '⊆':
                switch (index) {
                    case 0: result = StringTable.d(2013285665); break;
                    case 1: result = StringTable.d(2013285660); break;
                }
                return result;
            // Indices 0 and 1 are listed, and anything else returns the empty string.
            case '⊃':
                switch (index) {
                    case 0: result = StringTable.d(2013285640); break;
                    case 1: result = StringTable.d(2013285861); break;
                }
                return result;
            // Two entries; an index outside 0 to 1 yields string.Empty.
            case '⊂':
                switch (index) {
                    case 0: result = StringTable.d(2013285844); break;
                    case 1: result = StringTable.d(2013285827); break;
                }
                return result;
            // Only indices 0 and 1 map to keys.
            case '≅':
                switch (index) {
                    case 0: result = StringTable.d(2013285812); break;
                    case 1: result = StringTable.d(2013285805); break;
                }
                return result;
            // Index 0 or 1 selects a key, and other indices return empty.
            case '∼':
                switch (index) {
                    case 0: result = StringTable.d(2013285789); break;
                    case 1: result = StringTable.d(2013285775); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case '∟':
                switch (index) {
                    case 0: result = StringTable.d(2013285499); break;
                    case 1: result = StringTable.d(2013285480); break;
                }
                return result;
            // Indices 0 and 1 only, and other values fall to the empty start value.
            case '∉':
                switch (index) {
                    case 0: result = StringTable.d(2013285465); break;
                    case 1: result = StringTable.d(2013285430); break;
                }
                return result;
            // There are two keys, at indices 0 and 1.
            case '∇':
                switch (index) {
                    case 0: result = StringTable.d(2013285413); break;
                    case 1: result = StringTable.d(2013285396); break;
                }
                return result;
            // Indices 0 and 1 are listed, and others return string.Empty.
            case '∆':
                switch (index) {
                    case 0: result = StringTable.d(2013319516); break;
                    case 1: result = StringTable.d(2013285400); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case '∃':
                switch (index) {
                    case 0: result = StringTable.d(2013285384); break;
                    case 1: result = StringTable.d(2013285606); break;
                }
                return result;
            // Only indices 0 and 1 are listed, and any other index returns the empty string.
            case '∀':
                switch (index) {
                    case 0: result = StringTable.d(2013285588); break;
                    case 1: result = StringTable.d(2013285593); break;
                }
                return result;
            // Index 0 or 1 selects a key, and other values give string.Empty.
            case '⇔':
                switch (index) {
                    case 0: result = StringTable.d(2013285577); break;
                    case 1: result = StringTable.d(2013285540); break;
                }
                return result;
            // Two entries, 0 and 1.
            case '⇒':
                switch (index) {
                    case 0: result = StringTable.d(2013285523); break;
                    case 1: result = StringTable.d(2013285519); break;
                }
                return result;
            // Indices 0 and 1 only, and an unmatched index returns empty.
            case '⇐':
                switch (index) {
                    case 0: result = StringTable.d(2013285243); break;
                    case 1: result = StringTable.d(2013285206); break;
                }
                return result;
            // This case has two keys, at indices 0 and 1.
            case '↨':
                switch (index) {
                    case 0: result = StringTable.d(2013285189); break;
                    case 1: result = StringTable.d(2013285168); break;
                }
                return result;
            // Only indices 0 and 1 are listed for this character.
            case 'Ω':
                switch (index) {
                    case 0: result = StringTable.d(2013285162); break;
                    case 1: result = StringTable.d(2013319816); break;
                }
                return result;
            // Index 0 or 1 selects a key, and anything else returns string.Empty.
            case '№':
                switch (index) {
                    case 0: result = StringTable.d(2013285136); break;
                    case 1: result = StringTable.d(2013285120); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ℓ':
                switch (index) {
                    case 0: result = StringTable.d(2013285365); break;
                    case 1: result = StringTable.d(2013285349); break;
                }
                return result;
            // Indices 0 and 1 are listed, and other values return the empty start value.
            case '℅':
                switch (index) {
                    case 0: result = StringTable.d(2013285335); break;
                    case 1: result = StringTable.d(2013285319); break;
                }
                return result;
            // This case has only indices 0 and 1.
            case '€':
                switch (index) {
                    case 0: result = StringTable.d(2013285320); break;
                    case 1: result = StringTable.d(2013285311); break;
                }
                return result;
            // This case lists four indices, 0 to 3, so index 3 returns StringTable.d(2013284979)
            // and index 4 returns string.Empty.
            case '₪':
                switch (index) {
                    case 0: result = StringTable.d(2013285282); break;
                    case 1: result = StringTable.d(2013285266); break;
                    case 2: result = StringTable.d(2013285262); break;
                    case 3: result = StringTable.d(2013284979); break;
                }
                return result;
            // Back to two entries, 0 and 1, and other indices return empty.
            case '₤':
                switch (index) {
                    case 0: result = StringTable.d(2013284974); break;
                    case 1: result = StringTable.d(2013284958); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '₡':
                switch (index) {
                    case 0: result = StringTable.d(2013330009); break;
                    case 1: result = StringTable.d(2013284933); break;
                }
                return result;
            // Two entries, 0 and 1, and anything else gives string.Empty.
            case '‥':
                switch (index) {
                    case 0: result = StringTable.d(2013330999); break;
                    case 1: result = StringTable.d(2013284917); break;
                }
                return result;
            // Only indices 0 and 1 are listed here.
            case '‛':
                switch (index) {
                    case 0: result = StringTable.d(2013284896); break;
                    case 1: result = StringTable.d(2013284888); break;
                }
                return result;
            // Index 0 or 1 selects a key, and others return the empty string.
            case '‗':
                switch (index) {
                    case 0: result = StringTable.d(2013285108); break;
                    case 1: result = StringTable.d(2013285093); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case '―':
                switch (index) {
                    case 0: result = StringTable.d(2013285073); break;
                    case 1: result = StringTable.d(2013285057); break;
                }
                return result;
            // This case matches only the single invisible code unit U+200C, written as an escape
            // so it stays readable. It lists indices 0 and 1.
            case '\u200C':
                switch (index) {
                    case 0: result = StringTable.d(2013285053); break;
                    case 1: result = StringTable.d(2013285037); break;
                }
                return result;
            // Indices 0 and 1 only, and other values return string.Empty.
            case 'ﻴ':
                switch (index) {
                    case 0: result = StringTable.d(2013284994); break;
                    case 1: result = StringTable.d(2013284708); break;
                }
                return result;
            // This case lists indices 0 to 2. The key at index 1, 2013284657, is also passed by
            // the cases for 'ﺎ' index 1, 'ل' index 2 and 'ر' index 2.
            case 'ﻳ':
                switch (index) {
                    case 0: result = StringTable.d(2013284702); break;
                    case 1: result = StringTable.d(2013284657); break;
                    case 2: result = StringTable.d(2013284631); break;
                }
                return result;
            // Two entries. The key at index 1, 2013284856, is the same key the 'ﻧ' case uses at
            // index 0.
            case 'ﻬ':
                switch (index) {
                    case 0: result = StringTable.d(2013284622); break;
                    case 1: result = StringTable.d(2013284856); break;
                }
                return result;
            // Indices 0 and 1 only, and other indices return the empty start value.
            case 'ﻪ':
                switch (index) {
                    case 0: result = StringTable.d(2013284831); break;
                    case 1: result = StringTable.d(2013284786); break;
                }
                return result;
            // Two entries. The index 0 key repeats the one the 'ﻬ' case uses at index 1.
            case 'ﻧ':
                switch (index) {
                    case 0: result = StringTable.d(2013284856); break;
                    case 1: result = StringTable.d(2013284783); break;
                }
                return result;
            // Four indices, 0 to 3. The cases for 'ﻟ', 'ﺨ', 'ﺠ' and 'ﭼ' reuse several of this
            // case's keys.
            case 'ﻤ':
                switch (index) {
                    case 0: result = StringTable.d(2013284743); break;
                    case 1: result = StringTable.d(2013284454); break;
                    case 2: result = StringTable.d(2013284441); break;
                    case 3: result = StringTable.d(2013284400); break;
                }
                return result;
            // Indices 0 to 2. Index 1 and index 2 pass the same keys as the 'ﻤ' case at indices 0
            // and 1.
            case 'ﻟ':
                switch (index) {
                    case 0: result = StringTable.d(2013284373); break;
                    case 1: result = StringTable.d(2013284743); break;
                    case 2: result = StringTable.d(2013284454); break;
                }
                return result;
            // Two entries. The index 1 key, 2013284454, is also the 'ﻤ' case's index 1 key.
            case 'ﺨ':
                switch (index) {
                    case 0: result = StringTable.d(2013284364); break;
                    case 1: result = StringTable.d(2013284454); break;
                }
                return result;
            // Two entries. The index 1 key, 2013284743, matches the 'ﻤ' case's index 0 key.
            case 'ﺠ':
                switch (index) {
                    case 0: result = StringTable.d(2013284583); break;
                    case 1: result = StringTable.d(2013284743); break;
                }
                return result;
            // Indices 0 and 1. Index 1 passes the shared key 2013284657, which is also used under
            // 'ﻳ', 'ل' and 'ر'.
            case 'ﺎ':
                switch (index) {
                    case 0: result = StringTable.d(2013284574); break;
                    case 1: result = StringTable.d(2013284657); break;
                }
                return result;
            // Two entries. Index 1 passes 2013284400, the key the 'ﻤ' case uses at index 3.
            case 'ﭼ':
                switch (index) {
                    case 0: result = StringTable.d(2013284552); break;
                    case 1: result = StringTable.d(2013284400); break;
                }
                return result;
            // This case matches U+FB4B, written as an escape, and lists indices 0 to 2. Index 3
            // returns string.Empty.
            case '\uFB4B':
                switch (index) {
                    case 0: result = StringTable.d(2013284513); break;
                    case 1: result = StringTable.d(2013284497); break;
                    case 2: result = StringTable.d(2013284480); break;
                }
                return result;
            // U+FB4A, written as an escape, with indices 0 to 2.
            case '\uFB4A':
                switch (index) {
                    case 0: result = StringTable.d(2013288317); break;
                    case 1: result = StringTable.d(2013288300); break;
                    case 2: result = StringTable.d(2013288284); break;
                }
                return result;
            // U+FB49 has two entries, 0 and 1.
            case '\uFB49':
                switch (index) {
                    case 0: result = StringTable.d(2013288246); break;
                    case 1: result = StringTable.d(2013288231); break;
                }
                return result;
            // U+FB47 has indices 0 and 1 only.
            case '\uFB47':
                switch (index) {
                    case 0: result = StringTable.d(2013288222); break;
                    case 1: result = StringTable.d(2013288206); break;
                }
                return result;
            // U+FB46 has two entries, and other indices return the empty start value.
            case '\uFB46':
                switch (index) {
                    case 0: result = StringTable.d(2013288440); break;
                    case 1: result = StringTable.d(2013288406); break;
                }
                return result;
            // U+FB44 lists indices 0 and 1.
            case '\uFB44':
                switch (index) {
                    case 0: result = StringTable.d(2013288398); break;
                    case 1: result = StringTable.d(2013288369); break;
                }
                return result;
            // U+FB41 lists indices 0 and 1 only.
            case '\uFB41':
                switch (index) {
                    case 0: result = StringTable.d(2013288362); break;
                    case 1: result = StringTable.d(2013288345); break;
                }
                return result;
            // U+FB40 has two entries, 0 and 1.
            case '\uFB40':
                switch (index) {
                    case 0: result = StringTable.d(2013288062); break;
                    case 1: result = StringTable.d(2013288046); break;
                }
                return result;
            // U+FB3E lists indices 0 and 1, and others give string.Empty.
            case '\uFB3E':
                switch (index) {
                    case 0: result = StringTable.d(2013288024); break;
                    case 1: result = StringTable.d(2013288008); break;
                }
                return result;
            // U+FB3C has two entries.
            case '\uFB3C':
                switch (index) {
                    case 0: result = StringTable.d(2013287970); break;
                    case 1: result = StringTable.d(2013287952); break;
                }
                return result;
            // U+FB3B lists indices 0 and 1.
            case '\uFB3B':
                switch (index) {
                    case 0: result = StringTable.d(2013287944); break;
                    case 1: result = StringTable.d(2013288184); break;
                }
                return result;
            // U+FB3A has indices 0 and 1 only.
            case '\uFB3A':
                switch (index) {
                    case 0: result = StringTable.d(2013288146); break;
                    case 1: result = StringTable.d(2013288143); break;
                }
                return result;
            // U+FB39 has two entries, 0 and 1.
            case '\uFB39':
                switch (index) {
                    case 0: result = StringTable.d(2013288098); break;
                    case 1: result = StringTable.d(2013288082); break;
                }
                return result;
            // U+FB38 lists indices 0 and 1.
            case '\uFB38':
                switch (index) {
                    case 0: result = StringTable.d(2013288076); break;
                    case 1: result = StringTable.d(2013287804); break;
                }
                return result;
            // U+FB36 has two entries. The code points U+FB37 and U+FB3D have no case, so they go
            // to the default branch.
            case '\uFB36':
                switch (index) {
                    case 0: result = StringTable.d(2013287766); break;
                    case 1: result = StringTable.d(2013287748); break;
                }
                return result;
            // U+FB35 lists four indices, 0 to 3.
            case '\uFB35':
                switch (index) {
                    case 0: result = StringTable.d(2013287740); break;
                    case 1: result = StringTable.d(2013287724); break;
                    case 2: result = StringTable.d(2013287708); break;
                    case 3: result = StringTable.d(2013287690); break;
                }
                return result;
            // U+FB34 has two entries, 0 and 1.
            case '\uFB34':
                switch (index) {
                    case 0: result = StringTable.d(2013287908); break;
                    case 1: result = StringTable.d(2013287895); break;
                }
                return result;
            // U+FB33 lists indices 0 and 1.
            case '\uFB33':
                switch (index) {
                    case 0: result = StringTable.d(2013287872); break;
                    case 1: result = StringTable.d(2013287870); break;
                }
                return result;
            // U+FB32 has two entries.
            case '\uFB32':
                switch (index) {
                    case 0: result = StringTable.d(2013287830); break;
                    case 1: result = StringTable.d(2013287812); break;
                }
                return result;
            // U+FB31 lists indices 0 and 1 only.
            case '\uFB31':
                switch (index) {
                    case 0: result = StringTable.d(2013287548); break;
                    case 1: result = StringTable.d(2013287532); break;
                }
                return result;
            // U+FB2D has two entries. The code points from U+FB2E to U+FB30 have no case and reach
            // the default branch.
            case '\uFB2D':
                switch (index) {
                    case 0: result = StringTable.d(2013287494); break;
                    case 1: result = StringTable.d(2013287473); break;
                }
                return result;
            // U+FB2C lists indices 0 and 1.
            case '\uFB2C':
                switch (index) {
                    case 0: result = StringTable.d(2013287442); break;
                    case 1: result = StringTable.d(2013287434); break;
                }
                return result;
            // U+FB2B has three entries, 0 to 2.
            case '\uFB2B':
                switch (index) {
                    case 0: result = StringTable.d(2013287660); break;
                    case 1: result = StringTable.d(2013287644); break;
                    case 2: result = StringTable.d(2013287629); break;
                }
                return result;
            // U+FB2A has three entries, 0 to 2.
            case '\uFB2A':
                switch (index) {
                    case 0: result = StringTable.d(2013287588); break;
                    case 1: result = StringTable.d(2013287572); break;
                    case 2: result = StringTable.d(2013287554); break;
                }
                return result;
            // U+FB1F lists four indices, 0 to 3, and index 4 or higher returns string.Empty.
            case '\uFB1F':
                switch (index) {
                    case 0: result = StringTable.d(2013287290); break;
                    case 1: result = StringTable.d(2013287274); break;
                    case 2: result = StringTable.d(2013287239); break;
                    case 3: result = StringTable.d(2013287226); break;
                }
                return result;
            // Two entries, 0 and 1, and other indices return empty.
            case 'ے':
                switch (index) {
                    case 0: result = StringTable.d(2013287186); break;
                    case 1: result = StringTable.d(2013287170); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ہ':
                switch (index) {
                    case 0: result = StringTable.d(2013287420); break;
                    case 1: result = StringTable.d(2013287401); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case 'ں':
                switch (index) {
                    case 0: result = StringTable.d(2013287363); break;
                    case 1: result = StringTable.d(2013287347); break;
                }
                return result;
            // Index 0 or 1 selects a key, and other values return string.Empty.
            case 'گ':
                switch (index) {
                    case 0: result = StringTable.d(2013287338); break;
                    case 1: result = StringTable.d(2013287322); break;
                }
                return result;
            // Two entries.
            case 'ڤ':
                switch (index) {
                    case 0: result = StringTable.d(2013287306); break;
                    case 1: result = StringTable.d(2013287034); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ژ':
                switch (index) {
                    case 0: result = StringTable.d(2013287018); break;
                    case 1: result = StringTable.d(2013287002); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case 'ڑ':
                switch (index) {
                    case 0: result = StringTable.d(2013286986); break;
                    case 1: result = StringTable.d(2013286970); break;
                }
                return result;
            // Only indices 0 and 1 are listed.
            case 'ڈ':
                switch (index) {
                    case 0: result = StringTable.d(2013286955); break;
                    case 1: result = StringTable.d(2013286939); break;
                }
                return result;
            // Two entries, and an unmatched index gives the empty start value.
            case 'چ':
                switch (index) {
                    case 0: result = StringTable.d(2013286920); break;
                    case 1: result = StringTable.d(2013287160); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'پ':
                switch (index) {
                    case 0: result = StringTable.d(2013287126); break;
                    case 1: result = StringTable.d(2013287110); break;
                }
                return result;
            // This case has two entries, 0 and 1.
            case 'ٹ':
                switch (index) {
                    case 0: result = StringTable.d(2013287094); break;
                    case 1: result = StringTable.d(2013287078); break;
                }
                return result;
            // Three entries, indices 0 to 2.
            case '٭':
                switch (index) {
                    case 0: result = StringTable.d(2013287063); break;
                    case 1: result = StringTable.d(2013287047); break;
                    case 2: result = StringTable.d(2013286778); break;
                }
                return result;
            // Two entries, 0 and 1.
            case '٬':
                switch (index) {
                    case 0: result = StringTable.d(2013286743); break;
                    case 1: result = StringTable.d(2013286710); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '٫':
                switch (index) {
                    case 0: result = StringTable.d(2013286678); break;
                    case 1: result = StringTable.d(2013286667); break;
                }
                return result;
            // Two entries, and other indices return string.Empty.
            case '٪':
                switch (index) {
                    case 0: result = StringTable.d(2013286893); break;
                    case 1: result = StringTable.d(2013286877); break;
                }
                return result;
            // Each digit case from here down to '٠' lists three indices, 0 to 2, with distinct
            // keys.
            case '٩':
                switch (index) {
                    case 0: result = StringTable.d(2013286857); break;
                    case 1: result = StringTable.d(2013286841); break;
                    case 2: result = StringTable.d(2013286806); break;
                }
                return result;
            // Three entries, 0 to 2. Index 3 returns string.Empty.
            case '٨':
                switch (index) {
                    case 0: result = StringTable.d(2013286787); break;
                    case 1: result = StringTable.d(2013286515); break;
                    case 2: result = StringTable.d(2013286497); break;
                }
                return result;
            // Three entries, 0 to 2.
            case '٧':
                switch (index) {
                    case 0: result = StringTable.d(2013286491); break;
                    case 1: result = StringTable.d(2013286475); break;
                    case 2: result = StringTable.d(2013286457); break;
                }
                return result;
            // Indices 0 to 2.
            case '٦':
                switch (index) {
                    case 0: result = StringTable.d(2013286419); break;
                    case 1: result = StringTable.d(2013286403); break;
                    case 2: result = StringTable.d(2013286643); break;
                }
                return result;
            // Three entries, 0 to 2.
            case '٥':
                switch (index) {
                    case 0: result = StringTable.d(2013286639); break;
                    case 1: result = StringTable.d(2013286623); break;
                    case 2: result = StringTable.d(2013286604); break;
                }
                return result;
            // Indices 0 to 2, and other values return the empty start value.
            case '٤':
                switch (index) {
                    case 0: result = StringTable.d(2013286585); break;
                    case 1: result = StringTable.d(2013286569); break;
                    case 2: result = StringTable.d(2013286534); break;
                }
                return result;
            // Three entries, 0 to 2.
            case '٣':
                switch (index) {
                    case 0: result = StringTable.d(2013290355); break;
                    case 1: result = StringTable.d(2013290339); break;
                    case 2: result = StringTable.d(2013290321); break;
                }
                return result;
            // Indices 0 to 2.
            case '٢':
                switch (index) {
                    case 0: result = StringTable.d(2013290315); break;
                    case 1: result = StringTable.d(2013290299); break;
                    case 2: result = StringTable.d(2013290283); break;
                }
                return result;
            // Three entries, 0 to 2.
            case '١':
                switch (index) {
                    case 0: result = StringTable.d(2013290247); break;
                    case 1: result = StringTable.d(2013290487); break;
                    case 2: result = StringTable.d(2013290471); break;
                }
                return result;
            // This is the last digit case, with indices 0 to 2.
            case '٠':
                switch (index) {
                    case 0: result = StringTable.d(2013290451); break;
                    case 1: result = StringTable.d(2013290435); break;
                    case 2: result = StringTable.d(2013290416); break;
                }
                return result;
            // This combining mark is matched only when passed as a lone code unit. It lists
            // indices 0 to 2, and the 'ء' case reuses its index 1 key.
            case 'ْ':
                switch (index) {
                    case 0: result = StringTable.d(2013290413); break;
                    case 1: result = StringTable.d(2013290397); break;
                    case 2: result = StringTable.d(2013290100); break;
                }
                return result;
            // Indices 0 to 2. The index 2 key, 2013290049, is also passed by the 'ً' case at index
            // 3.
            case 'ّ':
                switch (index) {
                    case 0: result = StringTable.d(2013290082); break;
                    case 1: result = StringTable.d(2013290066); break;
                    case 2: result = StringTable.d(2013290049); break;
                }
                return result;
            // Three entries, 0 to 2. The 'ء' case reuses the index 1 key.
            case 'ِ':
                switch (index) {
                    case 0: result = StringTable.d(2013290020); break;
                    case 1: result = StringTable.d(2013290004); break;
                    case 2: result = StringTable.d(2013289994); break;
                }
                return result;
            // Four entries, 0 to 3. The index 3 key, 2013290163, is the one the 'ء' case uses at
            // index 2.
            case 'ُ':
                switch (index) {
                    case 0: result = StringTable.d(2013290232); break;
                    case 1: result = StringTable.d(2013290216); break;
                    case 2: result = StringTable.d(2013290182); break;
                    case 3: result = StringTable.d(2013290163); break;
                }
                return result;
            // Four entries, 0 to 3. The index 3 key, 2013289829, is also the 'ء' case's index 4
            // key.
            case 'َ':
                switch (index) {
                    case 0: result = StringTable.d(2013290154); break;
                    case 1: result = StringTable.d(2013290138); break;
                    case 2: result = StringTable.d(2013290120); break;
                    case 3: result = StringTable.d(2013289829); break;
                }
                return result;
            // Three entries, 0 to 2. The 'ء' case reuses the index 1 key, 2013289804, at its own
            // index 8.
            case 'ٍ':
                switch (index) {
                    case 0: result = StringTable.d(2013289820); break;
                    case 1: result = StringTable.d(2013289804); break;
                    case 2: result = StringTable.d(2013289761); break;
                }
                return result;
            // Four entries, 0 to 3. The index 3 key, 2013289946, also appears as the 'ء' case's
            // index 3 key.
            case 'ٌ':
                switch (index) {
                    case 0: result = StringTable.d(2013289754); break;
                    case 1: result = StringTable.d(2013289738); break;
                    case 2: result = StringTable.d(2013289953); break;
                    case 3: result = StringTable.d(2013289946); break;
                }
                return result;
            // Four entries. Index 2 is reused by the 'ء' case at index 5, and index 3 passes the
            // same key as the 'ّ' case at index 2.
            case 'ً':
                switch (index) {
                    case 0: result = StringTable.d(2013289904); break;
                    case 1: result = StringTable.d(2013289888); break;
                    case 2: result = StringTable.d(2013289885); break;
                    case 3: result = StringTable.d(2013290049); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ي':
                switch (index) {
                    case 0: result = StringTable.d(2013289587); break;
                    case 1: result = StringTable.d(2013289571); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ى':
                switch (index) {
                    case 0: result = StringTable.d(2013289555); break;
                    case 1: result = StringTable.d(2013289539); break;
                }
                return result;
            // Two entries.
            case 'و':
                switch (index) {
                    case 0: result = StringTable.d(2013289531); break;
                    case 1: result = StringTable.d(2013289515); break;
                }
                return result;
            // Indices 0 and 1, and others return string.Empty.
            case 'ه':
                switch (index) {
                    case 0: result = StringTable.d(2013289499); break;
                    case 1: result = StringTable.d(2013289483); break;
                }
                return result;
            // Two entries.
            case 'ن':
                switch (index) {
                    case 0: result = StringTable.d(2013289723); break;
                    case 1: result = StringTable.d(2013289707); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'م':
                switch (index) {
                    case 0: result = StringTable.d(2013289688); break;
                    case 1: result = StringTable.d(2013289672); break;
                }
                return result;
            // Three entries, 0 to 2. Index 2 passes the shared key 2013284657, also found under
            // 'ﻳ', 'ﺎ' and 'ر'.
            case 'ل':
                switch (index) {
                    case 0: result = StringTable.d(2013289657); break;
                    case 1: result = StringTable.d(2013289641); break;
                    case 2: result = StringTable.d(2013284657); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ك':
                switch (index) {
                    case 0: result = StringTable.d(2013289625); break;
                    case 1: result = StringTable.d(2013289609); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ق':
                switch (index) {
                    case 0: result = StringTable.d(2013289337); break;
                    case 1: result = StringTable.d(2013289321); break;
                }
                return result;
            // Two entries.
            case 'ف':
                switch (index) {
                    case 0: result = StringTable.d(2013289305); break;
                    case 1: result = StringTable.d(2013289289); break;
                }
                return result;
            // Four entries, indices 0 to 3, and index 4 returns string.Empty.
            case 'ـ':
                switch (index) {
                    case 0: result = StringTable.d(2013289273); break;
                    case 1: result = StringTable.d(2013289257); break;
                    case 2: result = StringTable.d(2013289217); break;
                    case 3: result = StringTable.d(2013289450); break;
                }
                return result;
            // Two entries.
            case 'غ':
                switch (index) {
                    case 0: result = StringTable.d(2013289414); break;
                    case 1: result = StringTable.d(2013289398); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ع':
                switch (index) {
                    case 0: result = StringTable.d(2013289380); break;
                    case 1: result = StringTable.d(2013289364); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ظ':
                switch (index) {
                    case 0: result = StringTable.d(2013289348); break;
                    case 1: result = StringTable.d(2013289076); break;
                }
                return result;
            // Indices 0 and 1, and other indices give the empty start value.
            case 'ط':
                switch (index) {
                    case 0: result = StringTable.d(2013289060); break;
                    case 1: result = StringTable.d(2013289044); break;
                }
                return result;
            // Two entries.
            case 'ض':
                switch (index) {
                    case 0: result = StringTable.d(2013289028); break;
                    case 1: result = StringTable.d(2013289012); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ص':
                switch (index) {
                    case 0: result = StringTable.d(2013288996); break;
                    case 1: result = StringTable.d(2013288980); break;
                }
                return result;
            // Two entries.
            case 'ش':
                switch (index) {
                    case 0: result = StringTable.d(2013288964); break;
                    case 1: result = StringTable.d(2013289204); break;
                }
                return result;
            // Indices 0 and 1.
            case 'س':
                switch (index) {
                    case 0: result = StringTable.d(2013289186); break;
                    case 1: result = StringTable.d(2013289170); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ز':
                switch (index) {
                    case 0: result = StringTable.d(2013289155); break;
                    case 1: result = StringTable.d(2013289139); break;
                }
                return result;
            // Three entries, 0 to 2. Index 2 passes the shared key 2013284657, the same as 'ل'
            // index 2.
            case 'ر':
                switch (index) {
                    case 0: result = StringTable.d(2013289120); break;
                    case 1: result = StringTable.d(2013289104); break;
                    case 2: result = StringTable.d(2013284657); break;
                }
                return result;
            // Two entries.
            case 'ذ':
                switch (index) {
                    case 0: result = StringTable.d(2013289088); break;
                    case 1: result = StringTable.d(2013288816); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'د':
                switch (index) {
                    case 0: result = StringTable.d(2013288801); break;
                    case 1: result = StringTable.d(2013288785); break;
                }
                return result;
            // Two entries.
            case 'خ':
                switch (index) {
                    case 0: result = StringTable.d(2013288769); break;
                    case 1: result = StringTable.d(2013288753); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ح':
                switch (index) {
                    case 0: result = StringTable.d(2013288750); break;
                    case 1: result = StringTable.d(2013288734); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ج':
                switch (index) {
                    case 0: result = StringTable.d(2013288718); break;
                    case 1: result = StringTable.d(2013288958); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ث':
                switch (index) {
                    case 0: result = StringTable.d(2013288943); break;
                    case 1: result = StringTable.d(2013288927); break;
                }
                return result;
            // Two entries.
            case 'ت':
                switch (index) {
                    case 0: result = StringTable.d(2013288908); break;
                    case 1: result = StringTable.d(2013288892); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ة':
                switch (index) {
                    case 0: result = StringTable.d(2013288876); break;
                    case 1: result = StringTable.d(2013288860); break;
                }
                return result;
            // Two entries.
            case 'ب':
                switch (index) {
                    case 0: result = StringTable.d(2013288567); break;
                    case 1: result = StringTable.d(2013288551); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ا':
                switch (index) {
                    case 0: result = StringTable.d(2013288535); break;
                    case 1: result = StringTable.d(2013288519); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ئ':
                switch (index) {
                    case 0: result = StringTable.d(2013288500); break;
                    case 1: result = StringTable.d(2013288484); break;
                }
                return result;
            // Indices 0 and 1.
            case 'إ':
                switch (index) {
                    case 0: result = StringTable.d(2013288474); break;
                    case 1: result = StringTable.d(2013288458); break;
                }
                return result;
            // Two entries.
            case 'ؤ':
                switch (index) {
                    case 0: result = StringTable.d(2013288673); break;
                    case 1: result = StringTable.d(2013288657); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'أ':
                switch (index) {
                    case 0: result = StringTable.d(2013288631); break;
                    case 1: result = StringTable.d(2013288615); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'آ':
                switch (index) {
                    case 0: result = StringTable.d(2013288602); break;
                    case 1: result = StringTable.d(2013288586); break;
                }
                return result;
            // Ten entries, 0 to 9. Only indices 0, 1 and 6 have keys unique to this case. The
            // others repeat keys from the mark cases above: 2 from 'ُ' index 3, 3 from 'ٌ' index
            // 3, 4 from 'َ' index 3, 5 from 'ً' index 2, 7 from 'ِ' index 1, 8 from 'ٍ' index 1
            // and 9 from 'ْ' index 1.
            case 'ء':
                switch (index) {
                    case 0: result = StringTable.d(2013276001); break;
                    case 1: result = StringTable.d(2013275985); break;
                    case 2: result = StringTable.d(2013290163); break;
                    case 3: result = StringTable.d(2013289946); break;
                    case 4: result = StringTable.d(2013289829); break;
                    case 5: result = StringTable.d(2013289885); break;
                    case 6: result = StringTable.d(2013275983); break;
                    case 7: result = StringTable.d(2013290004); break;
                    case 8: result = StringTable.d(2013289804); break;
                    case 9: result = StringTable.d(2013290397); break;
                }
                return result;
            // Two entries, 0 and 1.
            case '؟':
                switch (index) {
                    case 0: result = StringTable.d(2013275960); break;
                    case 1: result = StringTable.d(2013275944); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '؛':
                switch (index) {
                    case 0: result = StringTable.d(2013275909); break;
                    case 1: result = StringTable.d(2013276149); break;
                }
                return result;
            // Two entries, and an unmatched index gives string.Empty.
            case '،':
                switch (index) {
                    case 0: result = StringTable.d(2013276143); break;
                    case 1: result = StringTable.d(2013276127); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'ײ':
                switch (index) {
                    case 0: result = StringTable.d(2013276109); break;
                    case 1: result = StringTable.d(2013276093); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ױ':
                switch (index) {
                    case 0: result = StringTable.d(2013276072); break;
                    case 1: result = StringTable.d(2013276056); break;
                }
                return result;
            // Two entries.
            case 'װ':
                switch (index) {
                    case 0: result = StringTable.d(2013275767); break;
                    case 1: result = StringTable.d(2013275751); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'ת':
                switch (index) {
                    case 0: result = StringTable.d(2013275730); break;
                    case 1: result = StringTable.d(2013275714); break;
                    case 2: result = StringTable.d(2013275720); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ש':
                switch (index) {
                    case 0: result = StringTable.d(2013275704); break;
                    case 1: result = StringTable.d(2013275688); break;
                    case 2: result = StringTable.d(2013275679); break;
                }
                return result;
            // This is one of the largest cases, with 23 entries, 0 to 22, all distinct. Several
            // vowel-point cases further down pass this case's keys in pairs, such as indices 15
            // and 16 reused by 'ֻ'. Changing a key here does not change those cases, because each
            // case holds its own literal.
            case 'ר':
                switch (index) {
                    case 0: result = StringTable.d(2013275660); break;
                    case 1: result = StringTable.d(2013275900); break;
                    case 2: result = StringTable.d(2013275875); break;
                    case 3: result = StringTable.d(2013275868); break;
                    case 4: result = StringTable.d(2013275827); break;
                    case 5: result = StringTable.d(2013275820); break;
                    case 6: result = StringTable.d(2013275779); break;
                    case 7: result = StringTable.d(2013275504); break;
                    case 8: result = StringTable.d(2013275488); break;
                    case 9: result = StringTable.d(2013275482); break;
                    case 10: result = StringTable.d(2013275466); break;
                    case 11: result = StringTable.d(2013275428); break;
                    case 12: result = StringTable.d(2013275412); break;
                    case 13: result = StringTable.d(2013275406); break;
                    case 14: result = StringTable.d(2013275647); break;
                    case 15: result = StringTable.d(2013275606); break;
                    case 16: result = StringTable.d(2013275591); break;
                    case 17: result = StringTable.d(2013275582); break;
                    case 18: result = StringTable.d(2013275566); break;
                    case 19: result = StringTable.d(2013275544); break;
                    case 20: result = StringTable.d(2013275528); break;
                    case 21: result = StringTable.d(2013275234); break;
                    case 22: result = StringTable.d(2013275218); break;
                }
                return result;
            // This case also has 23 entries, 0 to 22. Pairs of its keys are repeated in the
            // vowel-point cases, for example indices 7 and 8 under 'ִ' at indices 11 and 12. Index
            // 23 returns string.Empty.
            case 'ק':
                switch (index) {
                    case 0: result = StringTable.d(2013275212); break;
                    case 1: result = StringTable.d(2013275196); break;
                    case 2: result = StringTable.d(2013275170); break;
                    case 3: result = StringTable.d(2013275166); break;
                    case 4: result = StringTable.d(2013275380); break;
                    case 5: result = StringTable.d(2013275360); break;
                    case 6: result = StringTable.d(2013275334); break;
                    case 7: result = StringTable.d(2013275318); break;
                    case 8: result = StringTable.d(2013275321); break;
                    case 9: result = StringTable.d(2013275282); break;
                    case 10: result = StringTable.d(2013275269); break;
                    case 11: result = StringTable.d(2013275006); break;
                    case 12: result = StringTable.d(2013274977); break;
                    case 13: result = StringTable.d(2013274970); break;
                    case 14: result = StringTable.d(2013274954); break;
                    case 15: result = StringTable.d(2013274916); break;
                    case 16: result = StringTable.d(2013274900); break;
                    case 17: result = StringTable.d(2013274894); break;
                    case 18: result = StringTable.d(2013275121); break;
                    case 19: result = StringTable.d(2013275114); break;
                    case 20: result = StringTable.d(2013275101); break;
                    case 21: result = StringTable.d(2013275062); break;
                    case 22: result = StringTable.d(2013275065); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'צ':
                switch (index) {
                    case 0: result = StringTable.d(2013275026); break;
                    case 1: result = StringTable.d(2013275010); break;
                    case 2: result = StringTable.d(2013274742); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ץ':
                switch (index) {
                    case 0: result = StringTable.d(2013274724); break;
                    case 1: result = StringTable.d(2013274708); break;
                    case 2: result = StringTable.d(2013274693); break;
                }
                return result;
            // Three entries.
            case 'פ':
                switch (index) {
                    case 0: result = StringTable.d(2013274684); break;
                    case 1: result = StringTable.d(2013274668); break;
                    case 2: result = StringTable.d(2013274645); break;
                }
                return result;
            // Indices 0 to 2, and other values return the empty start value.
            case 'ף':
                switch (index) {
                    case 0: result = StringTable.d(2013274628); break;
                    case 1: result = StringTable.d(2013274868); break;
                    case 2: result = StringTable.d(2013274854); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'ע':
                switch (index) {
                    case 0: result = StringTable.d(2013274834); break;
                    case 1: result = StringTable.d(2013274818); break;
                    case 2: result = StringTable.d(2013274825); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ס':
                switch (index) {
                    case 0: result = StringTable.d(2013274790); break;
                    case 1: result = StringTable.d(2013274774); break;
                    case 2: result = StringTable.d(2013274779); break;
                }
                return result;
            // Three entries.
            case 'נ':
                switch (index) {
                    case 0: result = StringTable.d(2013274486); break;
                    case 1: result = StringTable.d(2013274470); break;
                    case 2: result = StringTable.d(2013274476); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ן':
                switch (index) {
                    case 0: result = StringTable.d(2013274460); break;
                    case 1: result = StringTable.d(2013274444); break;
                    case 2: result = StringTable.d(2013274431); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'מ':
                switch (index) {
                    case 0: result = StringTable.d(2013274408); break;
                    case 1: result = StringTable.d(2013274392); break;
                    case 2: result = StringTable.d(2013274382); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ם':
                switch (index) {
                    case 0: result = StringTable.d(2013274622); break;
                    case 1: result = StringTable.d(2013274606); break;
                    case 2: result = StringTable.d(2013274577); break;
                }
                return result;
            // Seven entries, 0 to 6. The 'ּ' case reuses indices 4 and 5, and the 'ֹ' case reuses
            // indices 3 to 6.
            case 'ל':
                switch (index) {
                    case 0: result = StringTable.d(2013274570); break;
                    case 1: result = StringTable.d(2013274554); break;
                    case 2: result = StringTable.d(2013274542); break;
                    case 3: result = StringTable.d(2013274524); break;
                    case 4: result = StringTable.d(2013274509); break;
                    case 5: result = StringTable.d(2013274212); break;
                    case 6: result = StringTable.d(2013274201); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'כ':
                switch (index) {
                    case 0: result = StringTable.d(2013274160); break;
                    case 1: result = StringTable.d(2013274144); break;
                    case 2: result = StringTable.d(2013274134); break;
                }
                return result;
            // Seven entries, 0 to 6. The 'ָ' case repeats indices 3 and 4, and the 'ְ' case
            // repeats indices 5 and 6.
            case 'ך':
                switch (index) {
                    case 0: result = StringTable.d(2013274118); break;
                    case 1: result = StringTable.d(2013274358); break;
                    case 2: result = StringTable.d(2013274361); break;
                    case 3: result = StringTable.d(2013274322); break;
                    case 4: result = StringTable.d(2013274319); break;
                    case 5: result = StringTable.d(2013274274); break;
                    case 6: result = StringTable.d(2013274270); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'י':
                switch (index) {
                    case 0: result = StringTable.d(2013278068); break;
                    case 1: result = StringTable.d(2013278052); break;
                    case 2: result = StringTable.d(2013278058); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ט':
                switch (index) {
                    case 0: result = StringTable.d(2013278042); break;
                    case 1: result = StringTable.d(2013278026); break;
                    case 2: result = StringTable.d(2013278000); break;
                }
                return result;
            // Three entries.
            case 'ח':
                switch (index) {
                    case 0: result = StringTable.d(2013277984); break;
                    case 1: result = StringTable.d(2013277968); break;
                    case 2: result = StringTable.d(2013277958); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ז':
                switch (index) {
                    case 0: result = StringTable.d(2013278198); break;
                    case 1: result = StringTable.d(2013278182); break;
                    case 2: result = StringTable.d(2013278186); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'ו':
                switch (index) {
                    case 0: result = StringTable.d(2013278168); break;
                    case 1: result = StringTable.d(2013278152); break;
                    case 2: result = StringTable.d(2013278142); break;
                }
                return result;
            // Indices 0 to 2, and anything else gives string.Empty.
            case 'ה':
                switch (index) {
                    case 0: result = StringTable.d(2013278126); break;
                    case 1: result = StringTable.d(2013278110); break;
                    case 2: result = StringTable.d(2013278087); break;
                }
                return result;
            // This case has 23 entries, 0 to 22. Almost every vowel-point case below passes a pair
            // of these keys at its own indices 1 and 2. For example, 'ֲ' uses indices 2 and 3 from
            // here, and 'ְ' uses indices 19 and 20.
            case 'ד':
                switch (index) {
                    case 0: result = StringTable.d(2013277814); break;
                    case 1: result = StringTable.d(2013277798); break;
                    case 2: result = StringTable.d(2013277802); break;
                    case 3: result = StringTable.d(2013277764); break;
                    case 4: result = StringTable.d(2013277752); break;
                    case 5: result = StringTable.d(2013277714); break;
                    case 6: result = StringTable.d(2013277942); break;
                    case 7: result = StringTable.d(2013277924); break;
                    case 8: result = StringTable.d(2013277909); break;
                    case 9: result = StringTable.d(2013277900); break;
                    case 10: result = StringTable.d(2013277885); break;
                    case 11: result = StringTable.d(2013277844); break;
                    case 12: result = StringTable.d(2013277829); break;
                    case 13: result = StringTable.d(2013277564); break;
                    case 14: result = StringTable.d(2013277546); break;
                    case 15: result = StringTable.d(2013277506); break;
                    case 16: result = StringTable.d(2013277488); break;
                    case 17: result = StringTable.d(2013277480); break;
                    case 18: result = StringTable.d(2013277465); break;
                    case 19: result = StringTable.d(2013277680); break;
                    case 20: result = StringTable.d(2013277665); break;
                    case 21: result = StringTable.d(2013277656); break;
                    case 22: result = StringTable.d(2013277641); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'ג':
                switch (index) {
                    case 0: result = StringTable.d(2013277600); break;
                    case 1: result = StringTable.d(2013277584); break;
                    case 2: result = StringTable.d(2013277572); break;
                }
                return result;
            // Indices 0 to 2.
            case 'ב':
                switch (index) {
                    case 0: result = StringTable.d(2013277298); break;
                    case 1: result = StringTable.d(2013277282); break;
                    case 2: result = StringTable.d(2013277288); break;
                }
                return result;
            // Three entries.
            case 'א':
                switch (index) {
                    case 0: result = StringTable.d(2013277272); break;
                    case 1: result = StringTable.d(2013277256); break;
                    case 2: result = StringTable.d(2013277247); break;
                }
                return result;
            // Two entries, 0 and 1.
            case '׃':
                switch (index) {
                    case 0: result = StringTable.d(2013277228); break;
                    case 1: result = StringTable.d(2013277212); break;
                }
                return result;
            // This mark is matched only as a lone code unit, and it lists indices 0 and 1.
            case 'ׂ':
                switch (index) {
                    case 0: result = StringTable.d(2013277193); break;
                    case 1: result = StringTable.d(2013277433); break;
                }
                return result;
            // Two entries.
            case 'ׁ':
                switch (index) {
                    case 0: result = StringTable.d(2013277396); break;
                    case 1: result = StringTable.d(2013277380); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '׀':
                switch (index) {
                    case 0: result = StringTable.d(2013277360); break;
                    case 1: result = StringTable.d(2013277344); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'ֿ':
                switch (index) {
                    case 0: result = StringTable.d(2013277342); break;
                    case 1: result = StringTable.d(2013277326); break;
                    case 2: result = StringTable.d(2013277045); break;
                }
                return result;
            // Two entries, 0 and 1.
            case '־':
                switch (index) {
                    case 0: result = StringTable.d(2013277026); break;
                    case 1: result = StringTable.d(2013277010); break;
                }
                return result;
            // Three entries, 0 to 2.
            case 'ֽ':
                switch (index) {
                    case 0: result = StringTable.d(2013276992); break;
                    case 1: result = StringTable.d(2013276976); break;
                    case 2: result = StringTable.d(2013276974); break;
                }
                return result;
            // Five entries, 0 to 4. Indices 3 and 4 pass the same keys as the 'ל' case at indices
            // 4 and 5.
            case 'ּ':
                switch (index) {
                    case 0: result = StringTable.d(2013276952); break;
                    case 1: result = StringTable.d(2013276936); break;
                    case 2: result = StringTable.d(2013277181); break;
                    case 3: result = StringTable.d(2013274509); break;
                    case 4: result = StringTable.d(2013274212); break;
                }
                return result;
            // Fifteen entries, 0 to 14. Only indices 0 and 5 to 12 are unique. Indices 1 and 2
            // repeat 'ד' 15 and 16, indices 3 and 4 repeat 'ק' 15 and 16, and indices 13 and 14
            // repeat 'ר' 15 and 16.
            case 'ֻ':
                switch (index) {
                    case 0: result = StringTable.d(2013277160); break;
                    case 1: result = StringTable.d(2013277506); break;
                    case 2: result = StringTable.d(2013277488); break;
                    case 3: result = StringTable.d(2013274916); break;
                    case 4: result = StringTable.d(2013274900); break;
                    case 5: result = StringTable.d(2013277144); break;
                    case 6: result = StringTable.d(2013277133); break;
                    case 7: result = StringTable.d(2013277116); break;
                    case 8: result = StringTable.d(2013277103); break;
                    case 9: result = StringTable.d(2013277086); break;
                    case 10: result = StringTable.d(2013277069); break;
                    case 11: result = StringTable.d(2013276770); break;
                    case 12: result = StringTable.d(2013276760); break;
                    case 13: result = StringTable.d(2013275606); break;
                    case 14: result = StringTable.d(2013275591); break;
                }
                return result;
            // Nineteen entries, 0 to 18. Indices 1 and 2 repeat 'ד' 9 and 10, indices 11 to 14
            // repeat 'ל' 3 to 6, indices 15 and 16 repeat 'ק' 9 and 10, and indices 17 and 18
            // repeat 'ר' 9 and 10. Index 19 returns string.Empty.
            case 'ֹ':
                switch (index) {
                    case 0: result = StringTable.d(2013276723); break;
                    case 1: result = StringTable.d(2013277900); break;
                    case 2: result = StringTable.d(2013277885); break;
                    case 3: result = StringTable.d(2013276707); break;
                    case 4: result = StringTable.d(2013276695); break;
                    case 5: result = StringTable.d(2013276697); break;
                    case 6: result = StringTable.d(2013276683); break;
                    case 7: result = StringTable.d(2013276925); break;
                    case 8: result = StringTable.d(2013276907); break;
                    case 9: result = StringTable.d(2013276867); break;
                    case 10: result = StringTable.d(2013276856); break;
                    case 11: result = StringTable.d(2013274524); break;
                    case 12: result = StringTable.d(2013274509); break;
                    case 13: result = StringTable.d(2013274212); break;
                    case 14: result = StringTable.d(2013274201); break;
                    case 15: result = StringTable.d(2013275282); break;
                    case 16: result = StringTable.d(2013275269); break;
                    case 17: result = StringTable.d(2013275482); break;
                    case 18: result = StringTable.d(2013275466); break;
                }
                return result;
            // This is the largest case, with 25 entries, 0 to 24. Indices 1 and 2 repeat 'ד' 13
            // and 14, and indices 3 and 4 repeat 'ך' 3 and 4. Indices 21 and 22 repeat 'ק' 13 and
            // 14, and indices 23 and 24 repeat 'ר' 13 and 14.
            case 'ָ':
                switch (index) {
                    case 0: result = StringTable.d(2013276818); break;
                    case 1: result = StringTable.d(2013277564); break;
                    case 2: result = StringTable.d(2013277546); break;
                    case 3: result = StringTable.d(2013274322); break;
                    case 4: result = StringTable.d(2013274319); break;
                    case 5: result = StringTable.d(2013276802); break;
                    case 6: result = StringTable.d(2013276535); break;
                    case 7: result = StringTable.d(2013276518); break;
                    case 8: result = StringTable.d(2013276521); break;
                    case 9: result = StringTable.d(2013276504); break;
                    case 10: result = StringTable.d(2013276491); break;
                    case 11: result = StringTable.d(2013276474); break;
                    case 12: result = StringTable.d(2013276461); break;
                    case 13: result = StringTable.d(2013276444); break;
                    case 14: result = StringTable.d(2013276427); break;
                    case 15: result = StringTable.d(2013276640); break;
                    case 16: result = StringTable.d(2013276632); break;
                    case 17: result = StringTable.d(2013276602); break;
                    case 18: result = StringTable.d(2013276573); break;
                    case 19: result = StringTable.d(2013276273); break;
                    case 20: result = StringTable.d(2013276247); break;
                    case 21: result = StringTable.d(2013274970); break;
                    case 22: result = StringTable.d(2013274954); break;
                    case 23: result = StringTable.d(2013275406); break;
                    case 24: result = StringTable.d(2013275647); break;
                }
                return result;
            // Fifteen entries, 0 to 14. Indices 1 and 2 repeat 'ד' 11 and 12, indices 11 and 12
            // repeat 'ק' 11 and 12, and indices 13 and 14 repeat 'ר' 11 and 12.
            case 'ַ':
                switch (index) {
                    case 0: result = StringTable.d(2013276238); break;
                    case 1: result = StringTable.d(2013277844); break;
                    case 2: result = StringTable.d(2013277829); break;
                    case 3: result = StringTable.d(2013276222); break;
                    case 4: result = StringTable.d(2013276194); break;
                    case 5: result = StringTable.d(2013276180); break;
                    case 6: result = StringTable.d(2013276166); break;
                    case 7: result = StringTable.d(2013276168); break;
                    case 8: result = StringTable.d(2013276390); break;
                    case 9: result = StringTable.d(2013276382); break;
                    case 10: result = StringTable.d(2013276343); break;
                    case 11: result = StringTable.d(2013275006); break;
                    case 12: result = StringTable.d(2013274977); break;
                    case 13: result = StringTable.d(2013275428); break;
                    case 14: result = StringTable.d(2013275412); break;
                }
                return result;
            // Fifteen entries, 0 to 14. Indices 1 and 2 repeat 'ד' 17 and 18, indices 3 and 4
            // repeat 'ק' 17 and 18, and indices 5 and 6 repeat 'ר' 17 and 18. Indices 7 to 14 are
            // unique.
            case 'ֶ':
                switch (index) {
                    case 0: result = StringTable.d(2013276321); break;
                    case 1: result = StringTable.d(2013277480); break;
                    case 2: result = StringTable.d(2013277465); break;
                    case 3: result = StringTable.d(2013274894); break;
                    case 4: result = StringTable.d(2013275121); break;
                    case 5: result = StringTable.d(2013275582); break;
                    case 6: result = StringTable.d(2013275566); break;
                    case 7: result = StringTable.d(2013276305); break;
                    case 8: result = StringTable.d(2013276293); break;
                    case 9: result = StringTable.d(2013280119); break;
                    case 10: result = StringTable.d(2013280121); break;
                    case 11: result = StringTable.d(2013280107); break;
                    case 12: result = StringTable.d(2013280089); break;
                    case 13: result = StringTable.d(2013280049); break;
                    case 14: result = StringTable.d(2013280022); break;
                }
                return result;
            // Fifteen entries, 0 to 14. Indices 1 and 2 repeat 'ד' 21 and 22, indices 3 and 4
            // repeat 'ק' 21 and 22, and indices 5 and 6 repeat 'ר' 21 and 22.
            case 'ֵ':
                switch (index) {
                    case 0: result = StringTable.d(2013280000); break;
                    case 1: result = StringTable.d(2013277656); break;
                    case 2: result = StringTable.d(2013277641); break;
                    case 3: result = StringTable.d(2013275062); break;
                    case 4: result = StringTable.d(2013275065); break;
                    case 5: result = StringTable.d(2013275234); break;
                    case 6: result = StringTable.d(2013275218); break;
                    case 7: result = StringTable.d(2013280240); break;
                    case 8: result = StringTable.d(2013280228); break;
                    case 9: result = StringTable.d(2013280214); break;
                    case 10: result = StringTable.d(2013280216); break;
                    case 11: result = StringTable.d(2013280202); break;
                    case 12: result = StringTable.d(2013280184); break;
                    case 13: result = StringTable.d(2013280144); break;
                    case 14: result = StringTable.d(2013280137); break;
                }
                return result;
            // Fifteen entries, 0 to 14. Indices 1 and 2 repeat 'ד' 7 and 8, indices 11 and 12
            // repeat 'ק' 7 and 8, and indices 13 and 14 repeat 'ר' 7 and 8.
            case 'ִ':
                switch (index) {
                    case 0: result = StringTable.d(2013279843); break;
                    case 1: result = StringTable.d(2013277924); break;
                    case 2: result = StringTable.d(2013277909); break;
                    case 3: result = StringTable.d(2013279827); break;
                    case 4: result = StringTable.d(2013279815); break;
                    case 5: result = StringTable.d(2013279817); break;
                    case 6: result = StringTable.d(2013279803); break;
                    case 7: result = StringTable.d(2013279789); break;
                    case 8: result = StringTable.d(2013279771); break;
                    case 9: result = StringTable.d(2013279987); break;
                    case 10: result = StringTable.d(2013279976); break;
                    case 11: result = StringTable.d(2013275318); break;
                    case 12: result = StringTable.d(2013275321); break;
                    case 13: result = StringTable.d(2013275504); break;
                    case 14: result = StringTable.d(2013275488); break;
                }
                return result;
            // Nine entries, 0 to 8, and all of them are unique to this case. Index 9 returns
            // string.Empty.
            case 'ֳ':
                switch (index) {
                    case 0: result = StringTable.d(2013279938); break;
                    case 1: result = StringTable.d(2013279922); break;
                    case 2: result = StringTable.d(2013279904); break;
                    case 3: result = StringTable.d(2013279900); break;
                    case 4: result = StringTable.d(2013279880); break;
                    case 5: result = StringTable.d(2013279588); break;
                    case 6: result = StringTable.d(2013279580); break;
                    case 7: result = StringTable.d(2013279550); break;
                    case 8: result = StringTable.d(2013279505); break;
                }
                return result;
            // Fifteen entries, 0 to 14. Indices 1 and 2 repeat 'ד' 2 and 3, indices 11 and 12
            // repeat 'ק' 2 and 3, and indices 13 and 14 repeat 'ר' 2 and 3.
            case 'ֲ':
                switch (index) {
                    case 0: result = StringTable.d(2013279733); break;
                    case 1: result = StringTable.d(2013277802); break;
                    case 2: result = StringTable.d(2013277764); break;
                    case 3: result = StringTable.d(2013279717); break;
                    case 4: result = StringTable.d(2013279698); break;
                    case 5: result = StringTable.d(2013279681); break;
                    case 6: result = StringTable.d(2013279676); break;
                    case 7: result = StringTable.d(2013279659); break;
                    case 8: result = StringTable.d(2013279618); break;
                    case 9: result = StringTable.d(2013279335); break;
                    case 10: result = StringTable.d(2013279321); break;
                    case 11: result = StringTable.d(2013275170); break;
                    case 12: result = StringTable.d(2013275166); break;
                    case 13: result = StringTable.d(2013275875); break;
                    case 14: result = StringTable.d(2013275868); break;
                }
                return result;
            // Fifteen entries, 0 to 14. Indices 1 and 2 repeat 'ד' 4 and 5, indices 11 and 12
            // repeat 'ק' 4 and 5, and indices 13 and 14 repeat 'ר' 4 and 5.
            case 'ֱ':
                switch (index) {
                    case 0: result = StringTable.d(2013279292); break;
                    case 1: result = StringTable.d(2013277752); break;
                    case 2: result = StringTable.d(2013277714); break;
                    case 3: result = StringTable.d(2013279276); break;
                    case 4: result = StringTable.d(2013279261); break;
                    case 5: result = StringTable.d(2013279240); break;
                    case 6: result = StringTable.d(2013279463); break;
                    case 7: result = StringTable.d(2013279442); break;
                    case 8: result = StringTable.d(2013279437); break;
                    case 9: result = StringTable.d(2013279406); break;
                    case 10: result = StringTable.d(2013279360); break;
                    case 11: result = StringTable.d(2013275380); break;
                    case 12: result = StringTable.d(2013275360); break;
                    case 13: result = StringTable.d(2013275827); break;
                    case 14: result = StringTable.d(2013275820); break;
                }
                return result;
            // Eighteen entries, 0 to 17. Indices 1 and 2 repeat 'ד' 19 and 20, and indices 3 and 4
            // repeat 'ך' 5 and 6. Indices 5 and 6 repeat 'ק' 19 and 20, and indices 7 and 8 repeat
            // 'ר' 19 and 20.
            case 'ְ':
                switch (index) {
                    case 0: result = StringTable.d(2013279079); break;
                    case 1: result = StringTable.d(2013277680); break;
                    case 2: result = StringTable.d(2013277665); break;
                    case 3: result = StringTable.d(2013274274); break;
                    case 4: result = StringTable.d(2013274270); break;
                    case 5: result = StringTable.d(2013275114); break;
                    case 6: result = StringTable.d(2013275101); break;
                    case 7: result = StringTable.d(2013275544); break;
                    case 8: result = StringTable.d(2013275528); break;
                    case 9: result = StringTable.d(2013279063); break;
                    case 10: result = StringTable.d(2013279067); break;
                    case 11: result = StringTable.d(2013279050); break;
                    case 12: result = StringTable.d(2013279036); break;
                    case 13: result = StringTable.d(2013279022); break;
                    case 14: result = StringTable.d(2013278992); break;
                    case 15: result = StringTable.d(2013278990); break;
                    case 16: result = StringTable.d(2013279206); break;
                    case 17: result = StringTable.d(2013279199); break;
                }
                return result;
            // This mark is matched as a lone code unit and lists indices 0 and 1.
            case '֪':
                switch (index) {
                    case 0: result = StringTable.d(2013279177); break;
                    case 1: result = StringTable.d(2013279150); break;
                }
                return result;
            // Two entries.
            case '֧':
                switch (index) {
                    case 0: result = StringTable.d(2013279107); break;
                    case 1: result = StringTable.d(2013278833); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '֦':
                switch (index) {
                    case 0: result = StringTable.d(2013278827); break;
                    case 1: result = StringTable.d(2013278784); break;
                }
                return result;
            // Two entries, 0 and 1.
            case '֥':
                switch (index) {
                    case 0: result = StringTable.d(2013278757); break;
                    case 1: result = StringTable.d(2013278736); break;
                }
                return result;
            // Indices 0 and 1.
            case '֤':
                switch (index) {
                    case 0: result = StringTable.d(2013278731); break;
                    case 1: result = StringTable.d(2013278948); break;
                }
                return result;
            // Two entries.
            case '֣':
                switch (index) {
                    case 0: result = StringTable.d(2013278941); break;
                    case 1: result = StringTable.d(2013278923); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '֛':
                switch (index) {
                    case 0: result = StringTable.d(2013278885); break;
                    case 1: result = StringTable.d(2013278867); break;
                }
                return result;
            // Two entries.
            case '֗':
                switch (index) {
                    case 0: result = StringTable.d(2013278861); break;
                    case 1: result = StringTable.d(2013278587); break;
                }
                return result;
            // Indices 0 and 1, and other values give the empty start value.
            case '֖':
                switch (index) {
                    case 0: result = StringTable.d(2013278544); break;
                    case 1: result = StringTable.d(2013278543); break;
                }
                return result;
            // Four entries, 0 to 3.
            case '֑':
                switch (index) {
                    case 0: result = StringTable.d(2013278502); break;
                    case 1: result = StringTable.d(2013278495); break;
                    case 2: result = StringTable.d(2013278704); break;
                    case 3: result = StringTable.d(2013278700); break;
                }
                return result;
            // From here the Cyrillic letters each have exactly two entries, 0 and 1, and any other
            // index returns string.Empty.
            case 'ә':
                switch (index) {
                    case 0: result = StringTable.d(2013278660); break;
                    case 1: result = StringTable.d(2013278644); break;
                }
                return result;
            // Two entries. Upper case 'Ґ' has its own case just below, because matching is
            // case-sensitive.
            case 'ґ':
                switch (index) {
                    case 0: result = StringTable.d(2013278624); break;
                    case 1: result = StringTable.d(2013278608); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ґ':
                switch (index) {
                    case 0: result = StringTable.d(2013278600); break;
                    case 1: result = StringTable.d(2013278304); break;
                }
                return result;
            // Two entries.
            case 'ї':
                switch (index) {
                    case 0: result = StringTable.d(2013278288); break;
                    case 1: result = StringTable.d(2013278272); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ѵ':
                switch (index) {
                    case 0: result = StringTable.d(2013278257); break;
                    case 1: result = StringTable.d(2013278241); break;
                }
                return result;
            // Two entries, separate from lower case 'ѵ' above.
            case 'Ѵ':
                switch (index) {
                    case 0: result = StringTable.d(2013278235); break;
                    case 1: result = StringTable.d(2013278453); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ѳ':
                switch (index) {
                    case 0: result = StringTable.d(2013278437); break;
                    case 1: result = StringTable.d(2013278421); break;
                }
                return result;
            // Two entries.
            case 'Ѳ':
                switch (index) {
                    case 0: result = StringTable.d(2013278400); break;
                    case 1: result = StringTable.d(2013278399); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ѣ':
                switch (index) {
                    case 0: result = StringTable.d(2013278383); break;
                    case 1: result = StringTable.d(2013278367); break;
                }
                return result;
            // Two entries.
            case 'Ѣ':
                switch (index) {
                    case 0: result = StringTable.d(2013278349); break;
                    case 1: result = StringTable.d(2013282171); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'џ':
                switch (index) {
                    case 0: result = StringTable.d(2013282155); break;
                    case 1: result = StringTable.d(2013282139); break;
                }
                return result;
            // Two entries.
            case 'ў':
                switch (index) {
                    case 0: result = StringTable.d(2013282102); break;
                    case 1: result = StringTable.d(2013282086); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ќ':
                switch (index) {
                    case 0: result = StringTable.d(2013282067); break;
                    case 1: result = StringTable.d(2013282051); break;
                }
                return result;
            // Two entries.
            case 'ћ':
                switch (index) {
                    case 0: result = StringTable.d(2013282289); break;
                    case 1: result = StringTable.d(2013282273); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'њ':
                switch (index) {
                    case 0: result = StringTable.d(2013282268); break;
                    case 1: result = StringTable.d(2013282252); break;
                }
                return result;
            // Two entries.
            case 'љ':
                switch (index) {
                    case 0: result = StringTable.d(2013282234); break;
                    case 1: result = StringTable.d(2013282218); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ј':
                switch (index) {
                    case 0: result = StringTable.d(2013282200); break;
                    case 1: result = StringTable.d(2013282184); break;
                }
                return result;
            // Two entries, 0 and 1.
            case 'д':
                switch (index) {
                    case 0: result = StringTable.d(2013281913); break;
                    case 1: result = StringTable.d(2013281897); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'і':
                switch (index) {
                    case 0: result = StringTable.d(2013281862); break;
                    case 1: result = StringTable.d(2013281846); break;
                }
                return result;
            // Two entries.
            case 'ѕ':
                switch (index) {
                    case 0: result = StringTable.d(2013281830); break;
                    case 1: result = StringTable.d(2013281814); break;
                }
                return result;
            // Indices 0 and 1.
            case 'є':
                switch (index) {
                    case 0: result = StringTable.d(2013281796); break;
                    case 1: result = StringTable.d(2013282036); break;
                }
                return result;
            // Two entries.
            case 'ѓ':
                switch (index) {
                    case 0: result = StringTable.d(2013282020); break;
                    case 1: result = StringTable.d(2013282004); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ђ':
                switch (index) {
                    case 0: result = StringTable.d(2013281986); break;
                    case 1: result = StringTable.d(2013281970); break;
                }
                return result;
            // Two entries.
            case 'ё':
                switch (index) {
                    case 0: result = StringTable.d(2013281952); break;
                    case 1: result = StringTable.d(2013281936); break;
                }
                return result;
            // Indices 0 and 1.
            case 'я':
                switch (index) {
                    case 0: result = StringTable.d(2013281921); break;
                    case 1: result = StringTable.d(2013281649); break;
                }
                return result;
            // Two entries.
            case 'ю':
                switch (index) {
                    case 0: result = StringTable.d(2013281646); break;
                    case 1: result = StringTable.d(2013281630); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'э':
                switch (index) {
                    case 0: result = StringTable.d(2013281615); break;
                    case 1: result = StringTable.d(2013281599); break;
                }
                return result;
            // Two entries.
            case 'ь':
                switch (index) {
                    case 0: result = StringTable.d(2013281559); break;
                    case 1: result = StringTable.d(2013281543); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ы':
                switch (index) {
                    case 0: result = StringTable.d(2013281790); break;
                    case 1: result = StringTable.d(2013281774); break;
                }
                return result;
            // Two entries.
            case 'ъ':
                switch (index) {
                    case 0: result = StringTable.d(2013281757); break;
                    case 1: result = StringTable.d(2013281741); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'щ':
                switch (index) {
                    case 0: result = StringTable.d(2013281700); break;
                    case 1: result = StringTable.d(2013281684); break;
                }
                return result;
            // Two entries.
            case 'ш':
                switch (index) {
                    case 0: result = StringTable.d(2013281664); break;
                    case 1: result = StringTable.d(2013281392); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ч':
                switch (index) {
                    case 0: result = StringTable.d(2013281390); break;
                    case 1: result = StringTable.d(2013281374); break;
                }
                return result;
            // Two entries.
            case 'ц':
                switch (index) {
                    case 0: result = StringTable.d(2013281356); break;
                    case 1: result = StringTable.d(2013281340); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'х':
                switch (index) {
                    case 0: result = StringTable.d(2013281322); break;
                    case 1: result = StringTable.d(2013281306); break;
                }
                return result;
            // Two entries.
            case 'ф':
                switch (index) {
                    case 0: result = StringTable.d(2013281288); break;
                    case 1: result = StringTable.d(2013281528); break;
                }
                return result;
            // Indices 0 and 1.
            case 'у':
                switch (index) {
                    case 0: result = StringTable.d(2013281513); break;
                    case 1: result = StringTable.d(2013281497); break;
                }
                return result;
            // Two entries.
            case 'т':
                switch (index) {
                    case 0: result = StringTable.d(2013281481); break;
                    case 1: result = StringTable.d(2013281465); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'с':
                switch (index) {
                    case 0: result = StringTable.d(2013281430); break;
                    case 1: result = StringTable.d(2013281414); break;
                }
                return result;
            // Two entries.
            case 'р':
                switch (index) {
                    case 0: result = StringTable.d(2013281143); break;
                    case 1: result = StringTable.d(2013281127); break;
                }
                return result;
            // Indices 0 and 1.
            case 'п':
                switch (index) {
                    case 0: result = StringTable.d(2013281108); break;
                    case 1: result = StringTable.d(2013281092); break;
                }
                return result;
            // Two entries.
            case 'о':
                switch (index) {
                    case 0: result = StringTable.d(2013281077); break;
                    case 1: result = StringTable.d(2013281061); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'н':
                switch (index) {
                    case 0: result = StringTable.d(2013281045); break;
                    case 1: result = StringTable.d(2013281029); break;
                }
                return result;
            // Two entries.
            case 'м':
                switch (index) {
                    case 0: result = StringTable.d(2013281266); break;
                    case 1: result = StringTable.d(2013281250); break;
                }
                return result;
            // Indices 0 and 1.
            case 'л':
                switch (index) {
                    case 0: result = StringTable.d(2013281235); break;
                    case 1: result = StringTable.d(2013281219); break;
                }
                return result;
            // Two entries.
            case 'к':
                switch (index) {
                    case 0: result = StringTable.d(2013281200); break;
                    case 1: result = StringTable.d(2013281184); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'й':
                switch (index) {
                    case 0: result = StringTable.d(2013281169); break;
                    case 1: result = StringTable.d(2013281153); break;
                }
                return result;
            // Two entries.
            case 'и':
                switch (index) {
                    case 0: result = StringTable.d(2013280891); break;
                    case 1: result = StringTable.d(2013280875); break;
                }
                return result;
            // Indices 0 and 1.
            case 'з':
                switch (index) {
                    case 0: result = StringTable.d(2013280856); break;
                    case 1: result = StringTable.d(2013280840); break;
                }
                return result;
            // Two entries.
            case 'ж':
                switch (index) {
                    case 0: result = StringTable.d(2013280825); break;
                    case 1: result = StringTable.d(2013280809); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'е':
                switch (index) {
                    case 0: result = StringTable.d(2013280775); break;
                    case 1: result = StringTable.d(2013281015); break;
                }
                return result;
            // This label is upper case 'В' (U+0412), placed among the lower case letters. Lower
            // case 'в' has its own case two cases below. Each has two entries.
            case 'В':
                switch (index) {
                    case 0: result = StringTable.d(2013280996); break;
                    case 1: result = StringTable.d(2013280981); break;
                }
                return result;
            // Indices 0 and 1.
            case 'г':
                switch (index) {
                    case 0: result = StringTable.d(2013280965); break;
                    case 1: result = StringTable.d(2013280949); break;
                }
                return result;
            // This is lower case 'в' (U+0432), with two entries.
            case 'в':
                switch (index) {
                    case 0: result = StringTable.d(2013280930); break;
                    case 1: result = StringTable.d(2013280914); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'б':
                switch (index) {
                    case 0: result = StringTable.d(2013280899); break;
                    case 1: result = StringTable.d(2013280627); break;
                }
                return result;
            // Two entries.
            case 'а':
                switch (index) {
                    case 0: result = StringTable.d(2013280608); break;
                    case 1: result = StringTable.d(2013280592); break;
                }
                return result;
            // The upper case letters start here, each with two entries separate from the lower
            // case ones.
            case 'Я':
                switch (index) {
                    case 0: result = StringTable.d(2013280576); break;
                    case 1: result = StringTable.d(2013280561); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ю':
                switch (index) {
                    case 0: result = StringTable.d(2013280545); break;
                    case 1: result = StringTable.d(2013280542); break;
                }
                return result;
            // Two entries.
            case 'Э':
                switch (index) {
                    case 0: result = StringTable.d(2013280526); break;
                    case 1: result = StringTable.d(2013280742); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ь':
                switch (index) {
                    case 0: result = StringTable.d(2013280726); break;
                    case 1: result = StringTable.d(2013280705); break;
                }
                return result;
            // Two entries.
            case 'Ы':
                switch (index) {
                    case 0: result = StringTable.d(2013280689); break;
                    case 1: result = StringTable.d(2013280684); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ъ':
                switch (index) {
                    case 0: result = StringTable.d(2013280668); break;
                    case 1: result = StringTable.d(2013280375); break;
                }
                return result;
            // Two entries.
            case 'Щ':
                switch (index) {
                    case 0: result = StringTable.d(2013280359); break;
                    case 1: result = StringTable.d(2013280339); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ш':
                switch (index) {
                    case 0: result = StringTable.d(2013280323); break;
                    case 1: result = StringTable.d(2013280305); break;
                }
                return result;
            // Two entries.
            case 'Ч':
                switch (index) {
                    case 0: result = StringTable.d(2013280289); break;
                    case 1: result = StringTable.d(2013280287); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ц':
                switch (index) {
                    case 0: result = StringTable.d(2013280271); break;
                    case 1: result = StringTable.d(2013280509); break;
                }
                return result;
            // Two entries.
            case 'Х':
                switch (index) {
                    case 0: result = StringTable.d(2013280493); break;
                    case 1: result = StringTable.d(2013280475); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ф':
                switch (index) {
                    case 0: result = StringTable.d(2013280459); break;
                    case 1: result = StringTable.d(2013280440); break;
                }
                return result;
            // Two entries.
            case 'У':
                switch (index) {
                    case 0: result = StringTable.d(2013280424); break;
                    case 1: result = StringTable.d(2013280408); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Т':
                switch (index) {
                    case 0: result = StringTable.d(2013280392); break;
                    case 1: result = StringTable.d(2013267833); break;
                }
                return result;
            // Two entries.
            case 'С':
                switch (index) {
                    case 0: result = StringTable.d(2013267817); break;
                    case 1: result = StringTable.d(2013267782); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Р':
                switch (index) {
                    case 0: result = StringTable.d(2013267766); break;
                    case 1: result = StringTable.d(2013267751); break;
                }
                return result;
            // Two entries.
            case 'П':
                switch (index) {
                    case 0: result = StringTable.d(2013267735); break;
                    case 1: result = StringTable.d(2013267716); break;
                }
                return result;
            // Indices 0 and 1.
            case 'О':
                switch (index) {
                    case 0: result = StringTable.d(2013267956); break;
                    case 1: result = StringTable.d(2013267940); break;
                }
                return result;
            // Two entries.
            case 'Н':
                switch (index) {
                    case 0: result = StringTable.d(2013267924); break;
                    case 1: result = StringTable.d(2013267909); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'М':
                switch (index) {
                    case 0: result = StringTable.d(2013267893); break;
                    case 1: result = StringTable.d(2013267874); break;
                }
                return result;
            // Two entries.
            case 'Л':
                switch (index) {
                    case 0: result = StringTable.d(2013267858); break;
                    case 1: result = StringTable.d(2013267843); break;
                }
                return result;
            // Indices 0 and 1.
            case 'К':
                switch (index) {
                    case 0: result = StringTable.d(2013267571); break;
                    case 1: result = StringTable.d(2013267552); break;
                }
                return result;
            // Two entries.
            case 'Й':
                switch (index) {
                    case 0: result = StringTable.d(2013267536); break;
                    case 1: result = StringTable.d(2013267530); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'И':
                switch (index) {
                    case 0: result = StringTable.d(2013267514); break;
                    case 1: result = StringTable.d(2013267499); break;
                }
                return result;
            // Two entries.
            case 'З':
                switch (index) {
                    case 0: result = StringTable.d(2013267483); break;
                    case 1: result = StringTable.d(2013267464); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ж':
                switch (index) {
                    case 0: result = StringTable.d(2013267704); break;
                    case 1: result = StringTable.d(2013267670); break;
                }
                return result;
            // Two entries.
            case 'Е':
                switch (index) {
                    case 0: result = StringTable.d(2013267654); break;
                    case 1: result = StringTable.d(2013267639); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Д':
                switch (index) {
                    case 0: result = StringTable.d(2013267623); break;
                    case 1: result = StringTable.d(2013267604); break;
                }
                return result;
            // Two entries.
            case 'Г':
                switch (index) {
                    case 0: result = StringTable.d(2013267588); break;
                    case 1: result = StringTable.d(2013267317); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Б':
                switch (index) {
                    case 0: result = StringTable.d(2013267301); break;
                    case 1: result = StringTable.d(2013267282); break;
                }
                return result;
            // Two entries. Upper case 'В' has its case among the lower case letters rather than
            // here.
            case 'А':
                switch (index) {
                    case 0: result = StringTable.d(2013267266); break;
                    case 1: result = StringTable.d(2013267250); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Џ':
                switch (index) {
                    case 0: result = StringTable.d(2013267234); break;
                    case 1: result = StringTable.d(2013267217); break;
                }
                return result;
            // Two entries.
            case 'Ў':
                switch (index) {
                    case 0: result = StringTable.d(2013267201); break;
                    case 1: result = StringTable.d(2013267450); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ќ':
                switch (index) {
                    case 0: result = StringTable.d(2013267434); break;
                    case 1: result = StringTable.d(2013267416); break;
                }
                return result;
            // Two entries.
            case 'Ћ':
                switch (index) {
                    case 0: result = StringTable.d(2013267400); break;
                    case 1: result = StringTable.d(2013267367); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Њ':
                switch (index) {
                    case 0: result = StringTable.d(2013267351); break;
                    case 1: result = StringTable.d(2013267333); break;
                }
                return result;
            // Two entries.
            case 'Љ':
                switch (index) {
                    case 0: result = StringTable.d(2013267061); break;
                    case 1: result = StringTable.d(2013267043); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ј':
                switch (index) {
                    case 0: result = StringTable.d(2013267027); break;
                    case 1: result = StringTable.d(2013267008); break;
                }
                return result;
            // Two entries.
            case 'Ї':
                switch (index) {
                    case 0: result = StringTable.d(2013266992); break;
                    case 1: result = StringTable.d(2013266977); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'І':
                switch (index) {
                    case 0: result = StringTable.d(2013266961); break;
                    case 1: result = StringTable.d(2013266945); break;
                }
                return result;
            // Two entries.
            case 'Ѕ':
                switch (index) {
                    case 0: result = StringTable.d(2013267185); break;
                    case 1: result = StringTable.d(2013267183); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Є':
                switch (index) {
                    case 0: result = StringTable.d(2013267167); break;
                    case 1: result = StringTable.d(2013267151); break;
                }
                return result;
            // Two entries.
            case 'Ѓ':
                switch (index) {
                    case 0: result = StringTable.d(2013267135); break;
                    case 1: result = StringTable.d(2013267117); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ђ':
                switch (index) {
                    case 0: result = StringTable.d(2013267101); break;
                    case 1: result = StringTable.d(2013267083); break;
                }
                return result;
            // This is the last Cyrillic case, with two entries.
            case 'Ё':
                switch (index) {
                    case 0: result = StringTable.d(2013266811); break;
                    case 1: result = StringTable.d(2013266792); break;
                }
                return result;
            // The Greek symbol forms start here, each with indices 0 and 1 only. Letters such as
            // 'φ' are different code points from 'ϕ' and have no case here.
            case 'ϕ':
                switch (index) {
                    case 0: result = StringTable.d(2013266776); break;
                    case 1: result = StringTable.d(2013266767); break;
                }
                return result;
            // Two entries.
            case 'ϑ':
                switch (index) {
                    case 0: result = StringTable.d(2013266744); break;
                    case 1: result = StringTable.d(2013266733); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ϖ':
                switch (index) {
                    case 0: result = StringTable.d(2013266692); break;
                    case 1: result = StringTable.d(2013266697); break;
                }
                return result;
            // Two entries.
            case 'ϒ':
                switch (index) {
                    case 0: result = StringTable.d(2013266917); break;
                    case 1: result = StringTable.d(2013266900); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ς':
                switch (index) {
                    case 0: result = StringTable.d(2013266892); break;
                    case 1: result = StringTable.d(2013266865); break;
                }
                return result;
            // Two entries.
            case '΅':
                switch (index) {
                    case 0: result = StringTable.d(2013266862); break;
                    case 1: result = StringTable.d(2013266843); break;
                }
                return result;
            // This combining mark matches only when passed alone as the symbol. It lists indices 0
            // and 1.
            case '̣':
                switch (index) {
                    case 0: result = StringTable.d(2013266551); break;
                    case 1: result = StringTable.d(2013266533); break;
                }
                return result;
            // Another lone combining mark, with two entries.
            case '̉':
                switch (index) {
                    case 0: result = StringTable.d(2013266512); break;
                    case 1: result = StringTable.d(2013266508); break;
                }
                return result;
            // Indices 0 and 1 only.
            case '̃':
                switch (index) {
                    case 0: result = StringTable.d(2013266494); break;
                    case 1: result = StringTable.d(2013266465); break;
                }
                return result;
            // Two entries.
            case '́':
                switch (index) {
                    case 0: result = StringTable.d(2013266449); break;
                    case 1: result = StringTable.d(2013266432); break;
                }
                return result;
            // Indices 0 and 1.
            case '̀':
                switch (index) {
                    case 0: result = StringTable.d(2013266672); break;
                    case 1: result = StringTable.d(2013266659); break;
                }
                return result;
            // This spacing character is a different code unit from ASCII '~', so '~' reaches the
            // default branch. It has two entries.
            case '˜':
                switch (index) {
                    case 0: result = StringTable.d(2013266643); break;
                    case 1: result = StringTable.d(2013327381); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ʽ':
                switch (index) {
                    case 0: result = StringTable.d(2013266630); break;
                    case 1: result = StringTable.d(2013266614); break;
                }
                return result;
            // Two entries.
            case 'ʼ':
                switch (index) {
                    case 0: result = StringTable.d(2013266593); break;
                    case 1: result = StringTable.d(2013266577); break;
                }
                return result;
            // From here the Latin letters have separate upper and lower case cases, each with
            // indices 0 and 1.
            case 'ǿ':
                switch (index) {
                    case 0: result = StringTable.d(2013266573); break;
                    case 1: result = StringTable.d(2013266299); break;
                }
                return result;
            // Two entries.
            case 'Ǿ':
                switch (index) {
                    case 0: result = StringTable.d(2013266262); break;
                    case 1: result = StringTable.d(2013266244); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ſ':
                switch (index) {
                    case 0: result = StringTable.d(2013266227); break;
                    case 1: result = StringTable.d(2013266215); break;
                }
                return result;
            // Two entries.
            case 'ż':
                switch (index) {
                    case 0: result = StringTable.d(2013266219); break;
                    case 1: result = StringTable.d(2013266206); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ż':
                switch (index) {
                    case 0: result = StringTable.d(2013266191); break;
                    case 1: result = StringTable.d(2013266418); break;
                }
                return result;
            // Two entries.
            case 'ű':
                switch (index) {
                    case 0: result = StringTable.d(2013266403); break;
                    case 1: result = StringTable.d(2013266387); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ű':
                switch (index) {
                    case 0: result = StringTable.d(2013266383); break;
                    case 1: result = StringTable.d(2013266367); break;
                }
                return result;
            // Two entries.
            case 'ţ':
                switch (index) {
                    case 0: result = StringTable.d(2013266347); break;
                    case 1: result = StringTable.d(2013266330); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ţ':
                switch (index) {
                    case 0: result = StringTable.d(2013266313); break;
                    case 1: result = StringTable.d(2013266040); break;
                }
                return result;
            // Two entries.
            case 'ŗ':
                switch (index) {
                    case 0: result = StringTable.d(2013266007); break;
                    case 1: result = StringTable.d(2013265990); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ŗ':
                switch (index) {
                    case 0: result = StringTable.d(2013265973); break;
                    case 1: result = StringTable.d(2013265956); break;
                }
                return result;
            // Two entries.
            case 'ő':
                switch (index) {
                    case 0: result = StringTable.d(2013265939); break;
                    case 1: result = StringTable.d(2013265923); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ő':
                switch (index) {
                    case 0: result = StringTable.d(2013266175); break;
                    case 1: result = StringTable.d(2013266159); break;
                }
                return result;
            // Two entries.
            case 'ŉ':
                switch (index) {
                    case 0: result = StringTable.d(2013266139); break;
                    case 1: result = StringTable.d(2013266121); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ņ':
                switch (index) {
                    case 0: result = StringTable.d(2013266087); break;
                    case 1: result = StringTable.d(2013266070); break;
                }
                return result;
            // Two entries.
            case 'Ņ':
                switch (index) {
                    case 0: result = StringTable.d(2013266053); break;
                    case 1: result = StringTable.d(2013269876); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ŀ':
                switch (index) {
                    case 0: result = StringTable.d(2013269859); break;
                    case 1: result = StringTable.d(2013269846); break;
                }
                return result;
            // Two entries.
            case 'Ŀ':
                switch (index) {
                    case 0: result = StringTable.d(2013269831); break;
                    case 1: result = StringTable.d(2013269834); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'ļ':
                switch (index) {
                    case 0: result = StringTable.d(2013269819); break;
                    case 1: result = StringTable.d(2013269802); break;
                }
                return result;
            // Two entries.
            case 'Ļ':
                switch (index) {
                    case 0: result = StringTable.d(2013269785); break;
                    case 1: result = StringTable.d(2013269768); break;
                }
                return result;
            // Indices 0 and 1.
            case 'ķ':
                switch (index) {
                    case 0: result = StringTable.d(2013269991); break;
                    case 1: result = StringTable.d(2013269974); break;
                }
                return result;
            // Two entries.
            case 'Ķ':
                switch (index) {
                    case 0: result = StringTable.d(2013269957); break;
                    case 1: result = StringTable.d(2013269940); break;
                }
                return result;
            // This case has indices 0 and 1. Its lower case dotless partner has no case, so it
            // reaches the default branch.
            case 'İ':
                switch (index) {
                    case 0: result = StringTable.d(2013269923); break;
                    case 1: result = StringTable.d(2013319675); break;
                }
                return result;
            // Two entries.
            case 'ģ':
                switch (index) {
                    case 0: result = StringTable.d(2013269910); break;
                    case 1: result = StringTable.d(2013269913); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ģ':
                switch (index) {
                    case 0: result = StringTable.d(2013269620); break;
                    case 1: result = StringTable.d(2013269607); break;
                }
                return result;
            // Two entries.
            case 'ġ':
                switch (index) {
                    case 0: result = StringTable.d(2013269586); break;
                    case 1: result = StringTable.d(2013269593); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Ġ':
                switch (index) {
                    case 0: result = StringTable.d(2013269558); break;
                    case 1: result = StringTable.d(2013269565); break;
                }
                return result;
            // Two entries.
            case 'ė':
                switch (index) {
                    case 0: result = StringTable.d(2013269546); break;
                    case 1: result = StringTable.d(2013269521); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'Ė':
                switch (index) {
                    case 0: result = StringTable.d(2013269518); break;
                    case 1: result = StringTable.d(2013269749); break;
                }
                return result;
            // Two entries.
            case 'đ':
                switch (index) {
                    case 0: result = StringTable.d(2013319558); break;
                    case 1: result = StringTable.d(2013269730); break;
                }
                return result;
            // Indices 0 and 1.
            case 'Đ':
                switch (index) {
                    case 0: result = StringTable.d(2013269716); break;
                    case 1: result = StringTable.d(2013269721); break;
                }
                return result;
            // Two entries.
            case 'ċ':
                switch (index) {
                    case 0: result = StringTable.d(2013269706); break;
                    case 1: result = StringTable.d(2013269681); break;
                }
                return result;
            // This is the last Latin letter case, with indices 0 and 1.
            case 'Ċ':
                switch (index) {
                    case 0: result = StringTable.d(2013269678); break;
                    case 1: result = StringTable.d(2013269653); break;
                }
                return result;
            // Two entries.
            case '·':
                switch (index) {
                    case 0: result = StringTable.d(2013269634); break;
                    case 1: result = StringTable.d(2013327861); break;
                }
                return result;
            // Indices 0 and 1 only.
            case 'µ':
                switch (index) {
                    case 0: result = StringTable.d(2013315345); break;
                    case 1: result = StringTable.d(2013269367); break;
                }
                return result;
            // Two entries.
            case '¯':
                switch (index) {
                    case 0: result = StringTable.d(2013327385); break;
                    case 1: result = StringTable.d(2013269373); break;
                }
                return result;
            // This case matches the soft hyphen U+00AD, written as an escape, and lists indices 0
            // and 1. An ASCII '-' does not match it.
            case '\u00AD':
                switch (index) {
                    case 0: result = StringTable.d(2013269357); break;
                    case 1: result = StringTable.d(2013269341); break;
                }
                return result;
            // This case matches the no-break space U+00A0. It is a different code unit from the
            // ordinary space handled below, and it lists indices 0 and 1.
            case '\u00A0':
                switch (index) {
                    case 0: result = StringTable.d(2013269322); break;
                    case 1: result = StringTable.d(2013319488); break;
                }
                return result;
            // Two entries.
            case '|':
                switch (index) {
                    case 0: result = StringTable.d(2013327933); break;
                    case 1: result = StringTable.d(2013269308); break;
                }
                return result;
            // This case matches only the ASCII space U+0020, with indices 0 and 1. Tabs and other
            // whitespace go to the default branch.
            case ' ':
                switch (index) {
                    case 0: result = StringTable.d(2013329124); break;
                    case 1: result = StringTable.d(2013269290); break;
                }
                return result;

            // Any character without a case above, such as an ASCII letter or digit, ends up here.
            // The index is dropped, so the result for such a symbol does not depend on the index
            // value.
            default:
                return IyiFd(symbol);
        }
    }
}
