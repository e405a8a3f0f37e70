/*
 * Answers whether an integer code point belongs to a fixed set of 173 values loaded once in the
 * static constructor. Only membership matters: every key is stored with the value 0, and
 * IsCombiningMark checks keys alone. The set is sparse rather than made of whole ranges, so
 * neighbouring values can give different answers. The value is taken as given, with no surrogate
 * or char handling here.
 */
#nullable disable
internal static class CombiningMarks
{
  /// <summary>
  /// Written only by the static constructor; after that it is only read, by IsCombiningMark.
  /// </summary>
  private static readonly IntDictionary marks;

  /// <summary>
  /// The static constructor runs before the first call to IsCombiningMark, so the set is complete
  /// before any lookup happens. Keys are added in ascending order, each exactly once.
  /// </summary>
  static CombiningMarks()
  {
    CombiningMarks.marks = new IntDictionary();
    // The first group holds 45 values between 768 and 858, with many gaps; for example, 770, 772
    // to 774 and 776 are absent.
    CombiningMarks.marks.Add(768 /*0x0300*/, 0);
    CombiningMarks.marks.Add(769, 0);
    CombiningMarks.marks.Add(771, 0);
    CombiningMarks.marks.Add(775, 0);
    CombiningMarks.marks.Add(777, 0);
    CombiningMarks.marks.Add(790, 0);
    CombiningMarks.marks.Add(791, 0);
    CombiningMarks.marks.Add(792, 0);
    CombiningMarks.marks.Add(793, 0);
    CombiningMarks.marks.Add(796, 0);
    CombiningMarks.marks.Add(797, 0);
    CombiningMarks.marks.Add(798, 0);
    CombiningMarks.marks.Add(799, 0);
    CombiningMarks.marks.Add(800, 0);
    CombiningMarks.marks.Add(803, 0);
    CombiningMarks.marks.Add(804, 0);
    CombiningMarks.marks.Add(805, 0);
    CombiningMarks.marks.Add(806, 0);
    CombiningMarks.marks.Add(809, 0);
    CombiningMarks.marks.Add(810, 0);
    CombiningMarks.marks.Add(811, 0);
    CombiningMarks.marks.Add(812, 0);
    CombiningMarks.marks.Add(813, 0);
    CombiningMarks.marks.Add(814, 0);
    CombiningMarks.marks.Add(815, 0);
    CombiningMarks.marks.Add(816, 0);
    CombiningMarks.marks.Add(817, 0);
    CombiningMarks.marks.Add(818, 0);
    CombiningMarks.marks.Add(819, 0);
    CombiningMarks.marks.Add(825, 0);
    CombiningMarks.marks.Add(826, 0);
    CombiningMarks.marks.Add(827, 0);
    CombiningMarks.marks.Add(828, 0);
    CombiningMarks.marks.Add(837, 0);
    CombiningMarks.marks.Add(839, 0);
    CombiningMarks.marks.Add(840, 0);
    CombiningMarks.marks.Add(841, 0);
    CombiningMarks.marks.Add(845, 0);
    CombiningMarks.marks.Add(846, 0);
    CombiningMarks.marks.Add(851, 0);
    CombiningMarks.marks.Add(852, 0);
    CombiningMarks.marks.Add(853, 0);
    CombiningMarks.marks.Add(854, 0);
    CombiningMarks.marks.Add(857, 0);
    CombiningMarks.marks.Add(858, 0);
    // Every value from 1425 up to 1465 is present. After that the run breaks into single values
    // 1467, 1468, 1469, 1471, 1476, 1477 and 1479, so 1466 and 1470 return false.
    CombiningMarks.marks.Add(1425, 0);
    CombiningMarks.marks.Add(1426, 0);
    CombiningMarks.marks.Add(1427, 0);
    CombiningMarks.marks.Add(1428, 0);
    CombiningMarks.marks.Add(1429, 0);
    CombiningMarks.marks.Add(1430, 0);
    CombiningMarks.marks.Add(1431, 0);
    CombiningMarks.marks.Add(1432, 0);
    CombiningMarks.marks.Add(1433, 0);
    CombiningMarks.marks.Add(1434, 0);
    CombiningMarks.marks.Add(1435, 0);
    CombiningMarks.marks.Add(1436, 0);
    CombiningMarks.marks.Add(1437, 0);
    CombiningMarks.marks.Add(1438, 0);
    CombiningMarks.marks.Add(1439, 0);
    CombiningMarks.marks.Add(1440, 0);
    CombiningMarks.marks.Add(1441, 0);
    CombiningMarks.marks.Add(1442, 0);
    CombiningMarks.marks.Add(1443, 0);
    CombiningMarks.marks.Add(1444, 0);
    CombiningMarks.marks.Add(1445, 0);
    CombiningMarks.marks.Add(1446, 0);
    CombiningMarks.marks.Add(1447, 0);
    CombiningMarks.marks.Add(1448, 0);
    CombiningMarks.marks.Add(1449, 0);
    CombiningMarks.marks.Add(1450, 0);
    CombiningMarks.marks.Add(1451, 0);
    CombiningMarks.marks.Add(1452, 0);
    CombiningMarks.marks.Add(1453, 0);
    CombiningMarks.marks.Add(1454, 0);
    CombiningMarks.marks.Add(1455, 0);
    CombiningMarks.marks.Add(1456, 0);
    CombiningMarks.marks.Add(1457, 0);
    CombiningMarks.marks.Add(1458, 0);
    CombiningMarks.marks.Add(1459, 0);
    CombiningMarks.marks.Add(1460, 0);
    CombiningMarks.marks.Add(1461, 0);
    CombiningMarks.marks.Add(1462, 0);
    CombiningMarks.marks.Add(1463, 0);
    CombiningMarks.marks.Add(1464, 0);
    CombiningMarks.marks.Add(1465, 0);
    CombiningMarks.marks.Add(1467, 0);
    CombiningMarks.marks.Add(1468, 0);
    CombiningMarks.marks.Add(1469, 0);
    CombiningMarks.marks.Add(1471, 0);
    CombiningMarks.marks.Add(1476, 0);
    CombiningMarks.marks.Add(1477, 0);
    CombiningMarks.marks.Add(1479, 0);
    // Eleven consecutive values, 1552 through 1562.
    CombiningMarks.marks.Add(1552, 0);
    CombiningMarks.marks.Add(1553, 0);
    CombiningMarks.marks.Add(1554, 0);
    CombiningMarks.marks.Add(1555, 0);
    CombiningMarks.marks.Add(1556, 0);
    CombiningMarks.marks.Add(1557, 0);
    CombiningMarks.marks.Add(1558, 0);
    CombiningMarks.marks.Add(1559, 0);
    CombiningMarks.marks.Add(1560, 0);
    CombiningMarks.marks.Add(1561, 0);
    CombiningMarks.marks.Add(1562, 0);
    // Twenty-one consecutive values, 1611 through 1631, followed by the lone value 1648.
    CombiningMarks.marks.Add(1611, 0);
    CombiningMarks.marks.Add(1612, 0);
    CombiningMarks.marks.Add(1613, 0);
    CombiningMarks.marks.Add(1614, 0);
    CombiningMarks.marks.Add(1615, 0);
    CombiningMarks.marks.Add(1616, 0);
    CombiningMarks.marks.Add(1617, 0);
    CombiningMarks.marks.Add(1618, 0);
    CombiningMarks.marks.Add(1619, 0);
    CombiningMarks.marks.Add(1620, 0);
    CombiningMarks.marks.Add(1621, 0);
    CombiningMarks.marks.Add(1622, 0);
    CombiningMarks.marks.Add(1623, 0);
    CombiningMarks.marks.Add(1624, 0);
    CombiningMarks.marks.Add(1625, 0);
    CombiningMarks.marks.Add(1626, 0);
    CombiningMarks.marks.Add(1627, 0);
    CombiningMarks.marks.Add(1628, 0);
    CombiningMarks.marks.Add(1629, 0);
    CombiningMarks.marks.Add(1630, 0);
    CombiningMarks.marks.Add(1631, 0);
    CombiningMarks.marks.Add(1648, 0);
    // Values from 1750 to 1773 are present except 1757, 1758 and 1769.
    CombiningMarks.marks.Add(1750, 0);
    CombiningMarks.marks.Add(1751, 0);
    CombiningMarks.marks.Add(1752, 0);
    CombiningMarks.marks.Add(1753, 0);
    CombiningMarks.marks.Add(1754, 0);
    CombiningMarks.marks.Add(1755, 0);
    CombiningMarks.marks.Add(1756, 0);
    CombiningMarks.marks.Add(1759, 0);
    CombiningMarks.marks.Add(1760, 0);
    CombiningMarks.marks.Add(1761, 0);
    CombiningMarks.marks.Add(1762, 0);
    CombiningMarks.marks.Add(1763, 0);
    CombiningMarks.marks.Add(1764, 0);
    CombiningMarks.marks.Add(1765, 0);
    CombiningMarks.marks.Add(1766, 0);
    CombiningMarks.marks.Add(1767, 0);
    CombiningMarks.marks.Add(1768, 0);
    CombiningMarks.marks.Add(1770, 0);
    CombiningMarks.marks.Add(1771, 0);
    CombiningMarks.marks.Add(1772, 0);
    CombiningMarks.marks.Add(1773, 0);
    // Values 2260 through 2273 are present, then 2275 and 2303 on their own; 2274 is not in the
    // set.
    CombiningMarks.marks.Add(2260, 0);
    CombiningMarks.marks.Add(2261, 0);
    CombiningMarks.marks.Add(2262, 0);
    CombiningMarks.marks.Add(2263, 0);
    CombiningMarks.marks.Add(2264, 0);
    CombiningMarks.marks.Add(2265, 0);
    CombiningMarks.marks.Add(2266, 0);
    CombiningMarks.marks.Add(2267, 0);
    CombiningMarks.marks.Add(2268, 0);
    CombiningMarks.marks.Add(2269, 0);
    CombiningMarks.marks.Add(2270, 0);
    CombiningMarks.marks.Add(2271, 0);
    CombiningMarks.marks.Add(2272, 0);
    CombiningMarks.marks.Add(2273, 0);
    CombiningMarks.marks.Add(2275, 0);
    CombiningMarks.marks.Add(2303, 0);
    // Three isolated values, 7618, 7626 and 7679; every value between them returns false.
    CombiningMarks.marks.Add(7618, 0);
    CombiningMarks.marks.Add(7626, 0);
    CombiningMarks.marks.Add(7679, 0);
    // The highest keys are 64286 on its own, then the six consecutive values 64606 through 64611.
    CombiningMarks.marks.Add(64286, 0);
    CombiningMarks.marks.Add(64606, 0);
    CombiningMarks.marks.Add(64607, 0);
    CombiningMarks.marks.Add(64608, 0);
    CombiningMarks.marks.Add(64609, 0);
    CombiningMarks.marks.Add(64610, 0);
    CombiningMarks.marks.Add(64611, 0);
  }

  /// <summary>
  /// Nothing is checked before the lookup, so any value not among the keys, whether negative or
  /// above 64611, gives false. For example, 769 returns true, while 770 returns false because it
  /// was never added.
  /// </summary>
  public static bool IsCombiningMark(int codePoint) => CombiningMarks.marks.ContainsKey(codePoint);
}
