/*
 * Defines 64 named 32-bit unsigned constants, with every member marked
 * DebuggerBrowsableState.Never so debuggers are asked not to display it. Most values are large and
 * some form runs of consecutive numbers, while one value is shared by four names, so the enum has
 * 61 distinct values. Because the backing type is uint, any uint can be cast to ChunkTag whether
 * or not it matches a member, so Enum.IsDefined is needed to tell a named value from an unnamed
 * one.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Dynamic;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

internal enum ChunkTag : uint
{
    /// <summary>
    /// Zero is the default of any unassigned ChunkTag, so an uninitialized field compares equal to
    /// this member.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue0 = 0U,
    /// <summary>
    /// The first three members form a run of consecutive values, 1093812784, 1093812785 and
    /// 1093812786, so arithmetic on one of them, for example adding 1 to the first, lands on the
    /// next member.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue1 = 1093812784U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue2 = 1093812785U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue3 = 1093812786U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue4 = 1649957210U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue5 = 1649693251U,
    /// <summary>
    /// Members 6 through 8 form another consecutive run, 1110589744 to 1110589746.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue6 = 1110589744U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue7 = 1110589745U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue8 = 1110589746U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue9 = 1110590512U,
    /// <summary>
    /// Members 9 through 12 continue with 1110590512 to 1110590515, four consecutive values that
    /// sit 768 above the previous run's first value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue10 = 1110590513U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue11 = 1110590514U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue12 = 1110590515U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue13 = 1667329140U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue14 = 1952543335U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue15 = 1667785060U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue16 = 1667789421U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue17 = 1668051567U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue18 = 1668051572U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue19 = 1668050804U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue20 = 1667852659U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue21 = 1668313716U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue22 = 1668441193U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue23 = 1684108385U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue24 = 1685350765U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue25 = 1684893284U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue26 = 1684890724U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue27 = 1684371059U,
    /// <summary>
    /// ChunkTagValue28 through ChunkTagValue31 all hold 1144144432U, so they are aliases of one
    /// value: comparing any two of them gives true, a switch may not have separate case labels for
    /// them, and ToString or Enum.GetName on that value returns one of the four names without the
    /// code choosing which.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue28 = 1144144432U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue29 = 1144144432U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue30 = 1144144432U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue31 = 1144144432U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue32 = 1734438260U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue33 = 1800688195U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue34 = 1733843290U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue35 = 1733579331U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue36 = 1819635049U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue37 = 1835360627U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue38 = 1651208308U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue39 = 2004119668U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue40 = 1852010348U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue41 = 1852009522U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue42 = 1919251312U,
    /// <summary>
    /// ChunkTagValue43 is 1919510320 and ChunkTagValue57 is 1919510322, two values that differ by 2
    /// with no member holding the number between them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue43 = 1919510320U,
    /// <summary>
    /// Members 44 through 46 form the consecutive run 1886545200 to 1886545202.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue44 = 1886545200U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue45 = 1886545201U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue46 = 1886545202U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue47 = 1684370275U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue48 = 1886610801U,
    /// <summary>
    /// Members 49 through 52 form the consecutive run 1886610480 to 1886610483, placed just below
    /// ChunkTagValue48 at 1886610801.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue49 = 1886610480U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue50 = 1886610481U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue51 = 1886610482U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue52 = 1886610483U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue53 = 1886597747U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue54 = 1886597737U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue55 = 1918392666U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue56 = 1918128707U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue57 = 1919510322U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue58 = 1935897188U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue59 = 1935897198U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue60 = 1952801640U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue61 = 1650877472U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue62 = 1987405156U,
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    ChunkTagValue63 = 1986618743U
}
