/*
 * Holds a fixed set of PositionKey values as public read-only instance fields, each built from two
 * integers. It also holds a lock flag and a lazily built sorted copy of the entries. AllEntries
 * hands out an EntryEnumerator bound to this instance. SortedEntries collects that enumeration
 * once under a lock, sorts it with the comparison supplied through ComparerCache and caches the
 * resulting array. Later calls return that same array without enumerating again.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed partial class ConstantRegistry
{
    /// <summary>
    /// Each entry is built from a signed 32-bit integer and a second small integer. The entry is
    /// fixed once the instance is constructed because the field is read-only.
    /// </summary>
    public readonly PositionKey Entry1 = new PositionKey(-606579419, 5);

    public readonly PositionKey Entry2 = new PositionKey(1918996493, 2);

    public readonly PositionKey Entry3 = new PositionKey(2119206692, 2);

    public readonly PositionKey Entry4 = new PositionKey(1184870479, 2);

    public readonly PositionKey Entry5 = new PositionKey(-1416140066, 8);

    public readonly PositionKey Entry6 = new PositionKey(1230611898, 2);

    public readonly PositionKey Entry7 = new PositionKey(344615335, 2);

    public readonly PositionKey Entry8 = new PositionKey(-1405766845, 2);

    public readonly PositionKey Entry9 = new PositionKey(341815352, 2);

    public readonly PositionKey Entry10 = new PositionKey(-685155819, 2);

    public readonly PositionKey Entry11 = new PositionKey(1635755716, 8);

    public readonly PositionKey Entry12 = new PositionKey(-1154669173, 7);

    public readonly PositionKey Entry13 = new PositionKey(638930699, 2);

    public readonly PositionKey Entry14 = new PositionKey(-1242578189, 2);

    public readonly PositionKey Entry15 = new PositionKey(1344424133, 10);

    public readonly PositionKey Entry16 = new PositionKey(1702965410, 8);

    public readonly PositionKey Entry17 = new PositionKey(-1972826903, 5);

    public readonly PositionKey Entry18 = new PositionKey(1159420573, 2);

    public readonly PositionKey Entry19 = new PositionKey(1846370698, 2);

    public readonly PositionKey Entry20 = new PositionKey(578037157, 12);

    public readonly PositionKey Entry21 = new PositionKey(-1189940011, 2);

    public readonly PositionKey Entry22 = new PositionKey(1474980752, 12);

    public readonly PositionKey Entry23 = new PositionKey(1273998426, 8);

    public readonly PositionKey Entry24 = new PositionKey(1561918216, 2);

    public readonly PositionKey Entry25 = new PositionKey(701137586, 2);

    public readonly PositionKey Entry26 = new PositionKey(-354731687, 12);

    public readonly PositionKey Entry27 = new PositionKey(86280389, 2);

    public readonly PositionKey Entry28 = new PositionKey(-1481910519, 2);

    public readonly PositionKey Entry29 = new PositionKey(-2029797910, 2);

    public readonly PositionKey Entry30 = new PositionKey(901281028, 12);

    public readonly PositionKey Entry31 = new PositionKey(419518696, 2);

    public readonly PositionKey Entry32 = new PositionKey(-1090060673, 2);

    public readonly PositionKey Entry33 = new PositionKey(420081208, 8);

    public readonly PositionKey Entry34 = new PositionKey(1312193068, 2);

    public readonly PositionKey Entry35 = new PositionKey(2070076706, 6);

    public readonly PositionKey Entry36 = new PositionKey(920958342, 4);

    public readonly PositionKey Entry37 = new PositionKey(1501736074, 2);

    public readonly PositionKey Entry38 = new PositionKey(-1725395035, 2);

    public readonly PositionKey Entry39 = new PositionKey(369050364, 9);

    public readonly PositionKey Entry40 = new PositionKey(656441828, 2);

    public readonly PositionKey Entry41 = new PositionKey(-172767521, 2);

    /// <summary>
    /// A plain flag: IsLocked and SetLocked read and write it with no other effect and no
    /// synchronization, and SortedEntries does not consult it.
    /// </summary>
    private bool locked;

    public readonly PositionKey Entry42 = new PositionKey(1204939152, 2);

    public readonly PositionKey Entry43 = new PositionKey(1741525825, 2);

    public readonly PositionKey Entry44 = new PositionKey(410219979, 2);

    public readonly PositionKey Entry45 = new PositionKey(1193964437, 2);

    public readonly PositionKey Entry46 = new PositionKey(-786266234, 11);

    public readonly PositionKey Entry47 = new PositionKey(1687672811, 2);

    public readonly PositionKey Entry48 = new PositionKey(-1952833434, 2);

    public readonly PositionKey Entry49 = new PositionKey(-544643039, 2);

    public readonly PositionKey Entry50 = new PositionKey(-218879481, 12);

    public readonly PositionKey Entry51 = new PositionKey(534360052, 12);

    public readonly PositionKey Entry52 = new PositionKey(-737503348, 12);

    public readonly PositionKey Entry53 = new PositionKey(-1176204984, 2);

    public readonly PositionKey Entry54 = new PositionKey(-1179321530, 2);

    public readonly PositionKey Entry55 = new PositionKey(-1974257034, 2);

    public readonly PositionKey Entry56 = new PositionKey(1523646078, 8);

    public readonly PositionKey Entry57 = new PositionKey(1503082271, 2);

    public readonly PositionKey Entry58 = new PositionKey(1020493526, 12);

    public readonly PositionKey Entry59 = new PositionKey(-605555291, 2);

    public readonly PositionKey Entry60 = new PositionKey(1565195608, 12);

    public readonly PositionKey Entry61 = new PositionKey(-597311640, 2);

    public readonly PositionKey Entry62 = new PositionKey(-270587586, 2);

    public readonly PositionKey Entry63 = new PositionKey(-2062279153, 2);

    public readonly PositionKey Entry64 = new PositionKey(-803847374, 2);

    public readonly PositionKey Entry65 = new PositionKey(-196758897, 8);

    public readonly PositionKey Entry66 = new PositionKey(-107330709, 12);

    public readonly PositionKey Entry67 = new PositionKey(-1359684324, 2);

    public readonly PositionKey Entry68 = new PositionKey(-327077449, 2);

    public readonly PositionKey Entry69 = new PositionKey(1271324832, 2);

    public readonly PositionKey Entry70 = new PositionKey(-1684323183, 12);

    public readonly PositionKey Entry71 = new PositionKey(652973802, 2);

    public readonly PositionKey Entry72 = new PositionKey(-8300342, 2);

    public readonly PositionKey Entry73 = new PositionKey(-1788183510, 2);

    public readonly PositionKey Entry74 = new PositionKey(1007999257, 2);

    public readonly PositionKey Entry75 = new PositionKey(-376881466, 11);

    public readonly PositionKey Entry76 = new PositionKey(-1601153264, 2);

    public readonly PositionKey Entry77 = new PositionKey(-1565257042, 12);

    public readonly PositionKey Entry78 = new PositionKey(-831259413, 2);

    public readonly PositionKey Entry79 = new PositionKey(1819250506, 2);

    public readonly PositionKey Entry80 = new PositionKey(-449712526, 2);

    public readonly PositionKey Entry81 = new PositionKey(-995870379, 2);

    public readonly PositionKey Entry82 = new PositionKey(-1398900102, 5);

    public readonly PositionKey Entry83 = new PositionKey(1007038504, 2);

    public readonly PositionKey Entry84 = new PositionKey(-989244568, 12);

    public readonly PositionKey Entry85 = new PositionKey(23939227, 2);

    public readonly PositionKey Entry86 = new PositionKey(-264337229, 2);

    public readonly PositionKey Entry87 = new PositionKey(480575096, 11);

    public readonly PositionKey Entry88 = new PositionKey(-2135816248, 6);

    public readonly PositionKey Entry89 = new PositionKey(241391547, 2);

    public readonly PositionKey Entry90 = new PositionKey(589796668, 2);

    public readonly PositionKey Entry91 = new PositionKey(-1106874738, 2);

    public readonly PositionKey Entry92 = new PositionKey(-1999298320, 2);

    public readonly PositionKey Entry93 = new PositionKey(-1162209220, 2);

    public readonly PositionKey Entry94 = new PositionKey(1535878874, 2);

    public readonly PositionKey Entry95 = new PositionKey(1997319470, 2);

    public readonly PositionKey Entry96 = new PositionKey(1637389505, 12);

    public readonly PositionKey Entry97 = new PositionKey(92727988, 2);

    public readonly PositionKey Entry98 = new PositionKey(-1385288231, 2);

    public readonly PositionKey Entry99 = new PositionKey(680640699, 2);

    public readonly PositionKey Entry100 = new PositionKey(1458293580, 2);

    public readonly PositionKey Entry101 = new PositionKey(-596881329, 2);

    public readonly PositionKey Entry102 = new PositionKey(1083434687, 12);

    public readonly PositionKey Entry103 = new PositionKey(1729377583, 2);

    public readonly PositionKey Entry104 = new PositionKey(1682748485, 2);

    public readonly PositionKey Entry105 = new PositionKey(-1797684226, 2);

    public readonly PositionKey Entry106 = new PositionKey(-1934034116, 2);

    public readonly PositionKey Entry107 = new PositionKey(-1551879110, 2);

    public readonly PositionKey Entry108 = new PositionKey(-1789101941, 12);

    public readonly PositionKey Entry109 = new PositionKey(-1017377267, 2);

    public readonly PositionKey Entry110 = new PositionKey(1516884324, 12);

    public readonly PositionKey Entry111 = new PositionKey(-536720340, 2);

    public readonly PositionKey Entry112 = new PositionKey(-1211028190, 2);

    public readonly PositionKey Entry113 = new PositionKey(1413512371, 12);

    public readonly PositionKey Entry114 = new PositionKey(-1596362061, 2);

    public readonly PositionKey Entry115 = new PositionKey(-1219405586, 8);

    public readonly PositionKey Entry116 = new PositionKey(-1665288708, 2);

    public readonly PositionKey Entry117 = new PositionKey(1550238240, 2);

    public readonly PositionKey Entry118 = new PositionKey(-277692916, 2);

    public readonly PositionKey Entry119 = new PositionKey(-1869122494, 12);

    public readonly PositionKey Entry120 = new PositionKey(280787001, 2);

    public readonly PositionKey Entry121 = new PositionKey(-876838446, 12);

    public readonly PositionKey Entry122 = new PositionKey(-1314475636, 12);

    public readonly PositionKey Entry123 = new PositionKey(475068128, 12);

    public readonly PositionKey Entry124 = new PositionKey(-2113411713, 2);

    public readonly PositionKey Entry125 = new PositionKey(358764183, 2);

    public readonly PositionKey Entry126 = new PositionKey(-1957615985, 11);

    public readonly PositionKey Entry127 = new PositionKey(1587513654, 2);

    public readonly PositionKey Entry128 = new PositionKey(1860229124, 2);

    public readonly PositionKey Entry129 = new PositionKey(1149247248, 2);

    public readonly PositionKey Entry130 = new PositionKey(734135632, 2);

    public readonly PositionKey Entry131 = new PositionKey(-1782681230, 2);

    public readonly PositionKey Entry132 = new PositionKey(1570252817, 2);

    public readonly PositionKey Entry133 = new PositionKey(-1108675937, 2);

    public readonly PositionKey Entry134 = new PositionKey(527305707, 12);

    public readonly PositionKey Entry135 = new PositionKey(1966637168, 2);

    public readonly PositionKey Entry136 = new PositionKey(-1828225324, 8);

    public readonly PositionKey Entry137 = new PositionKey(1684835443, 2);

    public readonly PositionKey Entry138 = new PositionKey(1765978867, 2);

    public readonly PositionKey Entry139 = new PositionKey(-318741117, 2);

    public readonly PositionKey Entry140 = new PositionKey(-1134355107, 2);

    public readonly PositionKey Entry141 = new PositionKey(-1998579481, 5);

    public readonly PositionKey Entry142 = new PositionKey(-167320999, 2);

    public readonly PositionKey Entry143 = new PositionKey(207199662, 2);

    public readonly PositionKey Entry144 = new PositionKey(1620426694, 2);

    public readonly PositionKey Entry145 = new PositionKey(-930733343, 2);

    public readonly PositionKey Entry146 = new PositionKey(1972125780, 12);

    public readonly PositionKey Entry147 = new PositionKey(1150687540, 2);

    public readonly PositionKey Entry148 = new PositionKey(-967623489, 8);

    public readonly PositionKey Entry149 = new PositionKey(654683971, 8);

    public readonly PositionKey Entry150 = new PositionKey(1675770070, 2);

    public readonly PositionKey Entry151 = new PositionKey(-1128324324, 2);

    public readonly PositionKey Entry152 = new PositionKey(429667251, 2);

    public readonly PositionKey Entry153 = new PositionKey(2091739417, 2);

    public readonly PositionKey Entry154 = new PositionKey(1137019021, 12);

    public readonly PositionKey Entry155 = new PositionKey(-489589904, 2);

    public readonly PositionKey Entry156 = new PositionKey(500561950, 12);

    public readonly PositionKey Entry157 = new PositionKey(-1574210054, 2);

    public readonly PositionKey Entry158 = new PositionKey(-1280819550, 2);

    public readonly PositionKey Entry159 = new PositionKey(-1865513570, 5);

    public readonly PositionKey Entry160 = new PositionKey(850006952, 2);

    public readonly PositionKey Entry161 = new PositionKey(-688687356, 2);

    public readonly PositionKey Entry162 = new PositionKey(-2068880777, 5);

    public readonly PositionKey Entry163 = new PositionKey(-1991793298, 2);

    public readonly PositionKey Entry164 = new PositionKey(2106710261, 2);

    public readonly PositionKey Entry165 = new PositionKey(-1918595308, 8);

    public readonly PositionKey Entry166 = new PositionKey(-801569264, 2);

    public readonly PositionKey Entry167 = new PositionKey(-1849424703, 2);

    public readonly PositionKey Entry168 = new PositionKey(921921122, 2);

    public readonly PositionKey Entry169 = new PositionKey(-2120764536, 2);

    public readonly PositionKey Entry170 = new PositionKey(50688279, 2);

    public readonly PositionKey Entry171 = new PositionKey(-1802175981, 2);

    public readonly PositionKey Entry172 = new PositionKey(-182930738, 11);

    public readonly PositionKey Entry173 = new PositionKey(567823426, 2);

    public readonly PositionKey Entry174 = new PositionKey(-1329763421, 3);

    public readonly PositionKey Entry175 = new PositionKey(380102330, 2);

    public readonly PositionKey Entry176 = new PositionKey(1175065, 2);

    public readonly PositionKey Entry177 = new PositionKey(-29078721, 2);

    public readonly PositionKey Entry178 = new PositionKey(-1966876825, 2);

    public readonly PositionKey Entry179 = new PositionKey(-1849625749, 2);

    /// <summary>
    /// Null until the first SortedEntries call. After that the same sorted array is returned to
    /// every caller, so a caller that writes into it changes what all later callers see.
    /// </summary>
    private PositionKey[] sortedEntries;

    public readonly PositionKey Entry180 = new PositionKey(-439198297, 2);

    public readonly PositionKey Entry181 = new PositionKey(202618208, 2);

    public readonly PositionKey Entry182 = new PositionKey(106634180, 2);

    public readonly PositionKey Entry183 = new PositionKey(-263326176, 8);

    public readonly PositionKey Entry184 = new PositionKey(1828507829, 2);

    public readonly PositionKey Entry185 = new PositionKey(-1432082818, 2);

    public readonly PositionKey Entry186 = new PositionKey(-1271207696, 2);

    public readonly PositionKey Entry187 = new PositionKey(-1321334310, 2);

    public readonly PositionKey Entry188 = new PositionKey(-963958918, 2);

    public readonly PositionKey Entry189 = new PositionKey(-813036825, 2);

    public readonly PositionKey Entry190 = new PositionKey(-882225000, 2);

    public readonly PositionKey Entry191 = new PositionKey(64212288, 2);

    public readonly PositionKey Entry192 = new PositionKey(1434152298, 2);

    public readonly PositionKey Entry193 = new PositionKey(-87198225, 2);

    public readonly PositionKey Entry194 = new PositionKey(1782517068, 2);

    public readonly PositionKey Entry195 = new PositionKey(145218261, 2);

    public readonly PositionKey Entry196 = new PositionKey(1928166567, 12);

    public readonly PositionKey Entry197 = new PositionKey(-486265992, 2);

    public readonly PositionKey Entry198 = new PositionKey(-7494330, 2);

    public readonly PositionKey Entry199 = new PositionKey(-1399177362, 11);

    public readonly PositionKey Entry200 = new PositionKey(371186918, 7);

    public readonly PositionKey Entry201 = new PositionKey(1356817925, 12);

    public readonly PositionKey Entry202 = new PositionKey(779098680, 2);

    public readonly PositionKey Entry203 = new PositionKey(1456012622, 12);

    public readonly PositionKey Entry204 = new PositionKey(937124151, 12);

    public readonly PositionKey Entry205 = new PositionKey(1051046969, 2);

    public readonly PositionKey Entry206 = new PositionKey(-957475589, 2);

    public readonly PositionKey Entry207 = new PositionKey(-234159752, 8);

    public readonly PositionKey Entry208 = new PositionKey(836770955, 12);

    public readonly PositionKey Entry209 = new PositionKey(760048984, 12);

    public readonly PositionKey Entry210 = new PositionKey(2074862007, 2);

    public readonly PositionKey Entry211 = new PositionKey(239998513, 2);

    public readonly PositionKey Entry212 = new PositionKey(-720175100, 2);

    public readonly PositionKey Entry213 = new PositionKey(-1116293569, 2);

    public IEnumerable<PositionKey> AllEntries()
    {
        // A new enumerator is created on each call and tied to this instance through owner, so
        // each enumeration starts fresh.
        return new EntryEnumerator(-2)
        {
            owner = this
        };
    }

    public bool IsLocked()
    {
        return this.locked;
    }

    public void SetLocked(bool a)
    {
        this.locked = a;
    }

    /// <summary>
    /// Double-checked lazy build: the outer null test skips locking once the cache exists, and the
    /// second test inside the lock stops two threads that both saw null from building and sorting
    /// twice.
    /// </summary>
    public PositionKey[] SortedEntries()
    {
        object obj;
        if (this.sortedEntries == null)
        {
            // Locks on the instance itself, the same as lock (this), so any outside code that
            // locks this object shares the same monitor.
            Monitor.Enter(obj = this);
            try
            {
                if (this.sortedEntries == null)
                {
                    // 256 is only a starting capacity; the list grows if the enumeration yields
                    // more entries.
                    List<PositionKey> entries = new List<PositionKey>(256);
                    foreach (PositionKey entry in this.AllEntries())
                    {
                        entries.Add(entry);
                    }
                    // The Comparison delegate is created from ComparerCache.instance.Compare on
                    // the first sort and stored in sortComparison, so later sorts reuse it.
                    // List.Sort is not stable, so entries that compare equal may end up in either
                    // order.
                    entries.Sort(ComparerCache.sortComparison ?? (ComparerCache.sortComparison = new Comparison<PositionKey>(ComparerCache.instance.Compare)));
                    // The field is set only after the list is complete and sorted, and ToArray
                    // gives the cache its own array separate from the temporary list.
                    this.sortedEntries = entries.ToArray();
                }
            }
            finally
            {
                // Exit in finally releases the monitor even if enumeration or comparison throws.
                // In that case the cache stays null and the next call tries again.
                Monitor.Exit(obj);
            }
        }
        return this.sortedEntries;
    }

    [Serializable]
    private sealed partial class ComparerCache
    {
        /// <summary>
        /// Single shared comparer, created by the static constructor before any static member of
        /// ComparerCache is first used; its Compare method supplies the sort order.
        /// </summary>
        public static readonly ConstantRegistry.ComparerCache instance;

        /// <summary>
        /// Filled on the first sort and public and mutable, so whatever delegate it holds at sort
        /// time decides the order.
        /// </summary>
        public static Comparison<PositionKey> sortComparison;

        static ComparerCache()
        {
            ConstantRegistry.ComparerCache.instance = new ConstantRegistry.ComparerCache();
        }
    }
}
