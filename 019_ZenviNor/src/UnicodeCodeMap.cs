/*
 * Holds a fixed lookup from integer codes to integer codes. The static constructor fills it once,
 * and reads go through the indexer of a shared instance. Callers fetch the instance with
 * GetInstance and index it; a code absent from the table yields -1 rather than an exception. The
 * table has no setters, so every lookup sees the same contents for the life of the process.
 */
using System.Collections.Generic;
internal sealed class UnicodeCodeMap
{
	/// <summary>
	/// Created before the table is filled. The constructor touches no state, so the order of the
	/// two assignments does not matter.
	/// </summary>
	private static UnicodeCodeMap instance;
	/// <summary>
	/// Static, so every UnicodeCodeMap instance reads the same dictionary, not only the one
	/// GetInstance returns.
	/// </summary>
	private static Dictionary<int, int> codes;
	/// <summary>
	/// The runtime runs this once, before the type is first used. Dictionary.Add throws on a
	/// repeated key, so a duplicate entry here would fail type initialization and make every later
	/// use of the class throw TypeInitializationException.
	/// </summary>
	static UnicodeCodeMap()
	{
		instance = new UnicodeCodeMap();
		codes = new Dictionary<int, int>();
		// Keys 0 through 31 all map to 1, except 9 and 13, which map to 2.
		codes.Add(0, 1);
		codes.Add(1, 1);
		codes.Add(2, 1);
		codes.Add(3, 1);
		codes.Add(4, 1);
		codes.Add(5, 1);
		codes.Add(6, 1);
		codes.Add(7, 1);
		codes.Add(8, 1);
		codes.Add(9, 2);
		codes.Add(10, 1);
		codes.Add(11, 1);
		codes.Add(12, 1);
		codes.Add(13, 2);
		codes.Add(14, 1);
		codes.Add(15, 1);
		codes.Add(16, 1);
		codes.Add(17, 1);
		codes.Add(18, 1);
		codes.Add(19, 1);
		codes.Add(20, 1);
		codes.Add(21, 1);
		codes.Add(22, 1);
		codes.Add(23, 1);
		codes.Add(24, 1);
		codes.Add(25, 1);
		codes.Add(26, 1);
		codes.Add(27, 1);
		codes.Add(28, 1);
		codes.Add(29, 1);
		codes.Add(30, 1);
		codes.Add(31, 1);
		// From 32 to 126 each value is the key minus 29: 32 gives 3, 65 gives 36 and 126 gives 97.
		codes.Add(32, 3);
		codes.Add(33, 4);
		codes.Add(34, 5);
		codes.Add(35, 6);
		codes.Add(36, 7);
		codes.Add(37, 8);
		codes.Add(38, 9);
		codes.Add(39, 10);
		codes.Add(40, 11);
		codes.Add(41, 12);
		codes.Add(42, 13);
		codes.Add(43, 14);
		codes.Add(44, 15);
		codes.Add(45, 16);
		codes.Add(46, 17);
		codes.Add(47, 18);
		codes.Add(48, 19);
		codes.Add(49, 20);
		codes.Add(50, 21);
		codes.Add(51, 22);
		codes.Add(52, 23);
		codes.Add(53, 24);
		codes.Add(54, 25);
		codes.Add(55, 26);
		codes.Add(56, 27);
		codes.Add(57, 28);
		codes.Add(58, 29);
		codes.Add(59, 30);
		codes.Add(60, 31);
		codes.Add(61, 32);
		codes.Add(62, 33);
		codes.Add(63, 34);
		codes.Add(64, 35);
		codes.Add(65, 36);
		codes.Add(66, 37);
		codes.Add(67, 38);
		codes.Add(68, 39);
		codes.Add(69, 40);
		codes.Add(70, 41);
		codes.Add(71, 42);
		codes.Add(72, 43);
		codes.Add(73, 44);
		codes.Add(74, 45);
		codes.Add(75, 46);
		codes.Add(76, 47);
		codes.Add(77, 48);
		codes.Add(78, 49);
		codes.Add(79, 50);
		codes.Add(80, 51);
		codes.Add(81, 52);
		codes.Add(82, 53);
		codes.Add(83, 54);
		codes.Add(84, 55);
		codes.Add(85, 56);
		codes.Add(86, 57);
		codes.Add(87, 58);
		codes.Add(88, 59);
		codes.Add(89, 60);
		codes.Add(90, 61);
		codes.Add(91, 62);
		codes.Add(92, 63);
		codes.Add(93, 64);
		codes.Add(94, 65);
		codes.Add(95, 66);
		codes.Add(96, 67);
		codes.Add(97, 68);
		codes.Add(98, 69);
		codes.Add(99, 70);
		codes.Add(100, 71);
		codes.Add(101, 72);
		codes.Add(102, 73);
		codes.Add(103, 74);
		codes.Add(104, 75);
		codes.Add(105, 76);
		codes.Add(106, 77);
		codes.Add(107, 78);
		codes.Add(108, 79);
		codes.Add(109, 80);
		codes.Add(110, 81);
		codes.Add(111, 82);
		codes.Add(112, 83);
		codes.Add(113, 84);
		codes.Add(114, 85);
		codes.Add(115, 86);
		codes.Add(116, 87);
		codes.Add(117, 88);
		codes.Add(118, 89);
		codes.Add(119, 90);
		codes.Add(120, 91);
		codes.Add(121, 92);
		codes.Add(122, 93);
		codes.Add(123, 94);
		codes.Add(124, 95);
		codes.Add(125, 96);
		codes.Add(126, 97);
		// Keys 127 through 159 have no entry, so the indexer returns -1 for them. The other gaps
		// below 256 are 173 and 183.
		codes.Add(160, 172);
		codes.Add(161, 163);
		codes.Add(162, 132);
		codes.Add(163, 133);
		codes.Add(164, 189);
		codes.Add(165, 150);
		codes.Add(166, 232);
		codes.Add(167, 134);
		codes.Add(168, 142);
		codes.Add(169, 139);
		codes.Add(170, 157);
		codes.Add(171, 169);
		codes.Add(172, 164);
		codes.Add(174, 138);
		codes.Add(175, 218);
		codes.Add(176, 131);
		codes.Add(177, 147);
		codes.Add(178, 242);
		codes.Add(179, 243);
		codes.Add(180, 141);
		codes.Add(181, 151);
		codes.Add(182, 136);
		codes.Add(184, 222);
		codes.Add(185, 241);
		codes.Add(186, 158);
		codes.Add(187, 170);
		codes.Add(188, 245);
		codes.Add(189, 244);
		codes.Add(190, 246);
		codes.Add(191, 162);
		codes.Add(192, 173);
		codes.Add(193, 201);
		codes.Add(194, 199);
		codes.Add(195, 174);
		codes.Add(196, 98);
		codes.Add(197, 99);
		codes.Add(198, 144);
		codes.Add(199, 100);
		codes.Add(200, 203);
		codes.Add(201, 101);
		codes.Add(202, 200);
		codes.Add(203, 202);
		codes.Add(204, 207);
		codes.Add(205, 204);
		codes.Add(206, 205);
		codes.Add(207, 206);
		codes.Add(208, 233);
		codes.Add(209, 102);
		codes.Add(210, 211);
		codes.Add(211, 208);
		codes.Add(212, 209);
		codes.Add(213, 175);
		codes.Add(214, 103);
		codes.Add(215, 240);
		codes.Add(216, 145);
		codes.Add(217, 214);
		codes.Add(218, 212);
		codes.Add(219, 213);
		codes.Add(220, 104);
		codes.Add(221, 235);
		codes.Add(222, 237);
		codes.Add(223, 137);
		codes.Add(224, 106);
		codes.Add(225, 105);
		codes.Add(226, 107);
		codes.Add(227, 109);
		codes.Add(228, 108);
		codes.Add(229, 110);
		codes.Add(230, 160);
		codes.Add(231, 111);
		codes.Add(232, 113);
		codes.Add(233, 112);
		codes.Add(234, 114);
		codes.Add(235, 115);
		codes.Add(236, 117);
		codes.Add(237, 116);
		codes.Add(238, 118);
		codes.Add(239, 119);
		codes.Add(240, 234);
		codes.Add(241, 120);
		codes.Add(242, 122);
		codes.Add(243, 121);
		codes.Add(244, 123);
		codes.Add(245, 125);
		codes.Add(246, 124);
		codes.Add(247, 184);
		codes.Add(248, 161);
		codes.Add(249, 127);
		codes.Add(250, 126);
		codes.Add(251, 128);
		codes.Add(252, 129);
		codes.Add(253, 236);
		codes.Add(254, 238);
		codes.Add(255, 186);
		// Above 255 only scattered keys are listed; any code not added here, such as 256, returns
		// -1.
		codes.Add(262, 253);
		codes.Add(263, 254);
		codes.Add(268, 255);
		codes.Add(269, 256);
		codes.Add(273, 257);
		codes.Add(286, 248);
		codes.Add(287, 249);
		codes.Add(304, 250);
		codes.Add(305, 215);
		codes.Add(321, 226);
		codes.Add(322, 227);
		codes.Add(338, 176);
		codes.Add(339, 177);
		codes.Add(350, 251);
		codes.Add(351, 252);
		codes.Add(352, 228);
		codes.Add(353, 229);
		codes.Add(376, 187);
		codes.Add(381, 230);
		codes.Add(382, 231);
		codes.Add(402, 166);
		codes.Add(710, 216);
		codes.Add(711, 225);
		codes.Add(728, 219);
		codes.Add(729, 220);
		codes.Add(730, 221);
		codes.Add(731, 224);
		codes.Add(733, 223);
		codes.Add(960, 155);
		codes.Add(8211, 178);
		codes.Add(8212, 179);
		codes.Add(8216, 182);
		codes.Add(8217, 183);
		codes.Add(8218, 196);
		codes.Add(8220, 180);
		codes.Add(8221, 181);
		codes.Add(8222, 197);
		codes.Add(8224, 130);
		codes.Add(8225, 194);
		codes.Add(8226, 135);
		codes.Add(8230, 171);
		codes.Add(8240, 198);
		codes.Add(8249, 190);
		codes.Add(8250, 191);
		codes.Add(8355, 247);
		codes.Add(8482, 140);
		codes.Add(8486, 159);
		codes.Add(8706, 152);
		codes.Add(8710, 168);
		codes.Add(8719, 154);
		codes.Add(8721, 153);
		codes.Add(8722, 239);
		codes.Add(8725, 188);
		codes.Add(8729, 195);
		codes.Add(8730, 165);
		codes.Add(8734, 146);
		codes.Add(8747, 156);
		codes.Add(8776, 167);
		codes.Add(8800, 143);
		codes.Add(8804, 148);
		codes.Add(8805, 149);
		codes.Add(9674, 185);
		// Two keys can share a value: 61441 and 64257 both give 192, and 61442 and 64258 both give
		// 193. The table therefore cannot be inverted without losing a key.
		codes.Add(61441, 192);
		codes.Add(61442, 193);
		codes.Add(64257, 192);
		codes.Add(64258, 193);
		// 65535 is the only key that maps to 0, which keeps it distinct from the -1 returned for
		// absent codes.
		codes.Add(65535, 0);
	}
	/// <summary>
	/// Looks up a code. Negative codes and codes outside the table fall through to -1, because only
	/// listed keys are found.
	/// </summary>
	public int this[int code]
	{
		get
		{
			// ContainsKey is checked first, so a missing key returns -1 instead of the
			// KeyNotFoundException the dictionary indexer would throw.
			if (codes.ContainsKey(code))
			{
				return codes[code];
			}
			return -1;
		}
	}
	/// <summary>
	/// Returns the single instance built by the static constructor; it is not null once the type
	/// has initialized.
	/// </summary>
	public static UnicodeCodeMap GetInstance()
	{
		return instance;
	}
}
