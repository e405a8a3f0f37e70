/// <summary>
/// Holds a fixed set of LookupKey values as public readonly instance fields, ResourceKey001 to
/// ResourceKey215. Each key is built from an integer and a small second argument. The class also
/// holds one mutable boolean, read and written through a pair of LegacyFlag methods. The fields are
/// set by their initializers when an instance is created and cannot be reassigned afterwards. So
/// every instance is built with the same keys, and only legacyFlag can change later.
/// </summary>
internal sealed class ResourceKeyTable
{
	/// <summary>
	/// Field initializers run in declaration order as part of the implicit parameterless
	/// constructor, so this key is created first. Because these are instance fields, each new table
	/// constructs its own set of LookupKey values.
	/// </summary>
	public readonly LookupKey ResourceKey001 = new LookupKey(-17445812, 11);

	/// <summary>
	/// Across this table the second constructor argument lies between 0 and 12, with 11 by far the
	/// most frequent value.
	/// </summary>
	public readonly LookupKey ResourceKey002 = new LookupKey(1090367297, 2);

	public readonly LookupKey ResourceKey003 = new LookupKey(-2125908107, 11);

	public readonly LookupKey ResourceKey004 = new LookupKey(-2049668683, 11);

	public readonly LookupKey ResourceKey005 = new LookupKey(-1999622204, 11);

	public readonly LookupKey ResourceKey006 = new LookupKey(-1397517063, 11);

	public readonly LookupKey ResourceKey007 = new LookupKey(-786797172, 11);

	public readonly LookupKey ResourceKey008 = new LookupKey(-154314021, 3);

	public readonly LookupKey ResourceKey009 = new LookupKey(1883371434, 11);

	public readonly LookupKey ResourceKey010 = new LookupKey(-2028487744, 11);

	public readonly LookupKey ResourceKey011 = new LookupKey(1079307742, 2);

	public readonly LookupKey ResourceKey012 = new LookupKey(-1215376674, 11);

	public readonly LookupKey ResourceKey013 = new LookupKey(261454319, 11);

	public readonly LookupKey ResourceKey014 = new LookupKey(1945781700, 2);

	public readonly LookupKey ResourceKey015 = new LookupKey(2002780843, 1);

	public readonly LookupKey ResourceKey016 = new LookupKey(1918555497, 2);

	public readonly LookupKey ResourceKey017 = new LookupKey(1376084311, 11);

	public readonly LookupKey ResourceKey018 = new LookupKey(-1033065518, 11);

	public readonly LookupKey ResourceKey019 = new LookupKey(-1470026354, 3);

	public readonly LookupKey ResourceKey020 = new LookupKey(-1616405049, 11);

	public readonly LookupKey ResourceKey021 = new LookupKey(-1998041286, 11);

	public readonly LookupKey ResourceKey022 = new LookupKey(1285020929, 11);

	public readonly LookupKey ResourceKey023 = new LookupKey(98941673, 11);

	public readonly LookupKey ResourceKey024 = new LookupKey(-1554273948, 11);

	public readonly LookupKey ResourceKey025 = new LookupKey(-1439560671, 11);

	public readonly LookupKey ResourceKey026 = new LookupKey(-1367046288, 11);

	public readonly LookupKey ResourceKey027 = new LookupKey(588143844, 2);

	public readonly LookupKey ResourceKey028 = new LookupKey(1236910119, 11);

	public readonly LookupKey ResourceKey029 = new LookupKey(-718960861, 2);

	public readonly LookupKey ResourceKey030 = new LookupKey(198602739, 11);

	public readonly LookupKey ResourceKey031 = new LookupKey(1218648650, 11);

	public readonly LookupKey ResourceKey032 = new LookupKey(17130928, 11);

	public readonly LookupKey ResourceKey033 = new LookupKey(-785878345, 11);

	public readonly LookupKey ResourceKey034 = new LookupKey(-160445470, 11);

	public readonly LookupKey ResourceKey035 = new LookupKey(-1770840045, 11);

	public readonly LookupKey ResourceKey036 = new LookupKey(-1671472215, 11);

	public readonly LookupKey ResourceKey037 = new LookupKey(-1072596258, 1);

	public readonly LookupKey ResourceKey038 = new LookupKey(-1192834619, 2);

	public readonly LookupKey ResourceKey039 = new LookupKey(-1860529964, 11);

	public readonly LookupKey ResourceKey040 = new LookupKey(-881412966, 11);

	public readonly LookupKey ResourceKey041 = new LookupKey(-1612726890, 10); 

	public readonly LookupKey ResourceKey042 = new LookupKey(-1319936186, 11);

	public readonly LookupKey ResourceKey043 = new LookupKey(2129851588, 6);

	public readonly LookupKey ResourceKey044 = new LookupKey(-1682653382, 11);

	public readonly LookupKey ResourceKey045 = new LookupKey(-832861727, 0);

	public readonly LookupKey ResourceKey046 = new LookupKey(671310887, 2);

	public readonly LookupKey ResourceKey047 = new LookupKey(2098999331, 11);

	public readonly LookupKey ResourceKey048 = new LookupKey(1066906727, 11);

	public readonly LookupKey ResourceKey049 = new LookupKey(-1003273395, 11);

	public readonly LookupKey ResourceKey050 = new LookupKey(1219878997, 11);

	public readonly LookupKey ResourceKey051 = new LookupKey(-218646870, 11);

	public readonly LookupKey ResourceKey052 = new LookupKey(1163499704, 11);

	public readonly LookupKey ResourceKey053 = new LookupKey(295046524, 11);

	public readonly LookupKey ResourceKey054 = new LookupKey(-987496235, 1);
	public readonly LookupKey ResourceKey055 = new LookupKey(-1986241819, 11);

	public readonly LookupKey ResourceKey056 = new LookupKey(658724111, 8);

	public readonly LookupKey ResourceKey057 = new LookupKey(1088601684, 11);

	public readonly LookupKey ResourceKey058 = new LookupKey(-637224532, 11);

	public readonly LookupKey ResourceKey059 = new LookupKey(-2023111162, 4);

	public readonly LookupKey ResourceKey060 = new LookupKey(-1001928357, 11);

	public readonly LookupKey ResourceKey061 = new LookupKey(-808790647, 1);

	public readonly LookupKey ResourceKey062 = new LookupKey(-1328737356, 11);

	public readonly LookupKey ResourceKey063 = new LookupKey(-173387930, 2);

	public readonly LookupKey ResourceKey064 = new LookupKey(521427509, 2);

	public readonly LookupKey ResourceKey065 = new LookupKey(850289097, 11);

	public readonly LookupKey ResourceKey066 = new LookupKey(-1477153738, 11);

	public readonly LookupKey ResourceKey067 = new LookupKey(-933905378, 11);

	public readonly LookupKey ResourceKey068 = new LookupKey(334348279, 11);

	public readonly LookupKey ResourceKey069 = new LookupKey(-1096144661, 11);

	public readonly LookupKey ResourceKey070 = new LookupKey(1896811945, 2);

	public readonly LookupKey ResourceKey071 = new LookupKey(-1723330703, 11);

	public readonly LookupKey ResourceKey072 = new LookupKey(-844715823, 12);

	public readonly LookupKey ResourceKey073 = new LookupKey(1506233424, 1);

	public readonly LookupKey ResourceKey074 = new LookupKey(1341727376, 2);

	public readonly LookupKey ResourceKey075 = new LookupKey(1702887724, 11);

	public readonly LookupKey ResourceKey076 = new LookupKey(40362007, 11);

	public readonly LookupKey ResourceKey077 = new LookupKey(-841601253, 11);

	public readonly LookupKey ResourceKey078 = new LookupKey(156790283, 11);

	public readonly LookupKey ResourceKey079 = new LookupKey(-80480018, 11);

	public readonly LookupKey ResourceKey080 = new LookupKey(-1390579986, 9);

	public readonly LookupKey ResourceKey081 = new LookupKey(102757138, 1);

	public readonly LookupKey ResourceKey082 = new LookupKey(-1653459098, 12);

	public readonly LookupKey ResourceKey083 = new LookupKey(1288865200, 2);

	public readonly LookupKey ResourceKey084 = new LookupKey(-1218540152, 2);

	public readonly LookupKey ResourceKey085 = new LookupKey(-815037349, 2);

	public readonly LookupKey ResourceKey086 = new LookupKey(2117204856, 11);

	public readonly LookupKey ResourceKey087 = new LookupKey(1283477453, 11);
	public readonly LookupKey ResourceKey088 = new LookupKey(1878250344, 2);

	public readonly LookupKey ResourceKey089 = new LookupKey(180908860, 11);

	public readonly LookupKey ResourceKey090 = new LookupKey(-758429417, 2);

	public readonly LookupKey ResourceKey091 = new LookupKey(-96330310, 11);

	public readonly LookupKey ResourceKey092 = new LookupKey(157567735, 2);

	public readonly LookupKey ResourceKey093 = new LookupKey(-292253039, 11);

	public readonly LookupKey ResourceKey094 = new LookupKey(103044624, 11);

	public readonly LookupKey ResourceKey095 = new LookupKey(-1583790024, 11);

	public readonly LookupKey ResourceKey096 = new LookupKey(-570238407, 11);

	public readonly LookupKey ResourceKey097 = new LookupKey(1611556252, 11);

	public readonly LookupKey ResourceKey098 = new LookupKey(1553572157, 11);

	public readonly LookupKey ResourceKey099 = new LookupKey(-130627335, 11);

	public readonly LookupKey ResourceKey100 = new LookupKey(1989961809, 11);

	public readonly LookupKey ResourceKey101 = new LookupKey(1810473244, 11);

	public readonly LookupKey ResourceKey102 = new LookupKey(-427539372, 11);

	public readonly LookupKey ResourceKey103 = new LookupKey(-374890605, 2);

	/// <summary>
	/// ResourceKey104 and ResourceKey105 share this line. Both are ordinary readonly fields like
	/// the rest.
	/// </summary>
	public readonly LookupKey ResourceKey104 = new LookupKey(508481508, 11); public readonly LookupKey ResourceKey105 = new LookupKey(573806982, 11);

	public readonly LookupKey ResourceKey106 = new LookupKey(-1201073765, 2);

	public readonly LookupKey ResourceKey107 = new LookupKey(-285340093, 11);

	public readonly LookupKey ResourceKey108 = new LookupKey(-92320892, 1);

	public readonly LookupKey ResourceKey109 = new LookupKey(1393095463, 11);

	public readonly LookupKey ResourceKey110 = new LookupKey(1009195861, 12);

	public readonly LookupKey ResourceKey111 = new LookupKey(1793258937, 11);

	public readonly LookupKey ResourceKey112 = new LookupKey(324096976, 11);

	public readonly LookupKey ResourceKey113 = new LookupKey(-1214845281, 11);

	public readonly LookupKey ResourceKey114 = new LookupKey(-92164861, 11);

	public readonly LookupKey ResourceKey115 = new LookupKey(-255818145, 11);

	public readonly LookupKey ResourceKey116 = new LookupKey(-1246931874, 2);

	public readonly LookupKey ResourceKey117 = new LookupKey(1149242652, 12);

	public readonly LookupKey ResourceKey118 = new LookupKey(-482322336, 11);

	public readonly LookupKey ResourceKey119 = new LookupKey(2003534852, 11);

	public readonly LookupKey ResourceKey120 = new LookupKey(-1878137297, 2);

	public readonly LookupKey ResourceKey121 = new LookupKey(-1509756680, 3);

	public readonly LookupKey ResourceKey122 = new LookupKey(-114279528, 11);

	public readonly LookupKey ResourceKey123 = new LookupKey(-1491325092, 11);

	public readonly LookupKey ResourceKey124 = new LookupKey(-2130651868, 11);

	public readonly LookupKey ResourceKey125 = new LookupKey(1900364885, 11);

	public readonly LookupKey ResourceKey126 = new LookupKey(138290232, 11);

	public readonly LookupKey ResourceKey127 = new LookupKey(-1448930946, 11);

	public readonly LookupKey ResourceKey128 = new LookupKey(-379837703, 0);

	public readonly LookupKey ResourceKey129 = new LookupKey(-1345906830, 11);

	public readonly LookupKey ResourceKey130 = new LookupKey(-1969659418, 11);

	public readonly LookupKey ResourceKey131 = new LookupKey(-2052909695, 11);

	public readonly LookupKey ResourceKey132 = new LookupKey(-2066334041, 11);

	public readonly LookupKey ResourceKey133 = new LookupKey(-598881043, 3);

	public readonly LookupKey ResourceKey134 = new LookupKey(-255638350, 11);

	public readonly LookupKey ResourceKey135 = new LookupKey(1004039146, 1);

	public readonly LookupKey ResourceKey136 = new LookupKey(1836904552, 2);

	public readonly LookupKey ResourceKey137 = new LookupKey(157823361, 11);

	public readonly LookupKey ResourceKey138 = new LookupKey(187835875, 12);

	public readonly LookupKey ResourceKey139 = new LookupKey(1782473190, 1);

	public readonly LookupKey ResourceKey140 = new LookupKey(-251543323, 11);

	public readonly LookupKey ResourceKey141 = new LookupKey(1208967276, 11);

	public readonly LookupKey ResourceKey142 = new LookupKey(-573214828, 11);

	public readonly LookupKey ResourceKey143 = new LookupKey(-640172409, 11);

	public readonly LookupKey ResourceKey144 = new LookupKey(847573943, 1);

	public readonly LookupKey ResourceKey145 = new LookupKey(1086610988, 11);

	public readonly LookupKey ResourceKey146 = new LookupKey(1720677914, 1);

	/// <summary>
	/// This is the only field in the class that can change after construction. It starts false,
	/// which matches the bool default. Its place among the keys has no effect on how they are
	/// initialized.
	/// </summary>
	private bool legacyFlag = false;

	public readonly LookupKey ResourceKey147 = new LookupKey(-876461020, 11);

	public readonly LookupKey ResourceKey148 = new LookupKey(2092606196, 1);

	public readonly LookupKey ResourceKey149 = new LookupKey(948246507, 11);

	public readonly LookupKey ResourceKey150 = new LookupKey(279457697, 2);

	public readonly LookupKey ResourceKey151 = new LookupKey(16731303, 3);

	public readonly LookupKey ResourceKey152 = new LookupKey(1868920727, 12);

	public readonly LookupKey ResourceKey153 = new LookupKey(1019302810, 11);

	public readonly LookupKey ResourceKey154 = new LookupKey(1562637305, 11);

	public readonly LookupKey ResourceKey155 = new LookupKey(1246621914, 11);

	public readonly LookupKey ResourceKey156 = new LookupKey(695661276, 2);

	public readonly LookupKey ResourceKey157 = new LookupKey(1307116560, 2);

	public readonly LookupKey ResourceKey158 = new LookupKey(-1449856610, 11);

	public readonly LookupKey ResourceKey159 = new LookupKey(-1176984261, 11);

	public readonly LookupKey ResourceKey160 = new LookupKey(921294946, 11);

	public readonly LookupKey ResourceKey161 = new LookupKey(-1755900344, 11);

	public readonly LookupKey ResourceKey162 = new LookupKey(-63010512, 1);

	public readonly LookupKey ResourceKey163 = new LookupKey(-2076743260, 11);

	public readonly LookupKey ResourceKey164 = new LookupKey(1033836110, 11);

	public readonly LookupKey ResourceKey165 = new LookupKey(-294886065, 11);

	public readonly LookupKey ResourceKey166 = new LookupKey(-437366320, 11);

	public readonly LookupKey ResourceKey167 = new LookupKey(-554150533, 3);

	public readonly LookupKey ResourceKey168 = new LookupKey(16248142, 11);

	public readonly LookupKey ResourceKey169 = new LookupKey(-1977350390, 11);

	public readonly LookupKey ResourceKey170 = new LookupKey(-1851425385, 11);

	public readonly LookupKey ResourceKey171 = new LookupKey(593049062, 11);

	public readonly LookupKey ResourceKey172 = new LookupKey(258458399, 1);

	public readonly LookupKey ResourceKey173 = new LookupKey(1785049130, 11);

	public readonly LookupKey ResourceKey174 = new LookupKey(-1741775042, 11);

	public readonly LookupKey ResourceKey175 = new LookupKey(-1178353945, 11);

	public readonly LookupKey ResourceKey176 = new LookupKey(-1218601750, 11);

	public readonly LookupKey ResourceKey177 = new LookupKey(-1557875167, 11);

	public readonly LookupKey ResourceKey178 = new LookupKey(1628321967, 11);

	public readonly LookupKey ResourceKey179 = new LookupKey(-1880282354, 11);

	public readonly LookupKey ResourceKey180 = new LookupKey(-568287921, 11);

	public readonly LookupKey ResourceKey181 = new LookupKey(2035805646, 2);

	public readonly LookupKey ResourceKey182 = new LookupKey(425036470, 6);

	public readonly LookupKey ResourceKey183 = new LookupKey(-1463986324, 11);

	public readonly LookupKey ResourceKey184 = new LookupKey(-823601494, 11);

	public readonly LookupKey ResourceKey185 = new LookupKey(1992453726, 11);

	public readonly LookupKey ResourceKey186 = new LookupKey(1789313897, 2);

	public readonly LookupKey ResourceKey187 = new LookupKey(-2026389171, 11);

	public readonly LookupKey ResourceKey188 = new LookupKey(-1883870614, 11);

	public readonly LookupKey ResourceKey189 = new LookupKey(-164955341, 11);

	public readonly LookupKey ResourceKey190 = new LookupKey(-1908018954, 11);

	public readonly LookupKey ResourceKey191 = new LookupKey(-2047262619, 11);

	public readonly LookupKey ResourceKey192 = new LookupKey(1669889763, 11);

	public readonly LookupKey ResourceKey193 = new LookupKey(141220584, 11);

	public readonly LookupKey ResourceKey194 = new LookupKey(857301705, 11);

	public readonly LookupKey ResourceKey195 = new LookupKey(-1543141614, 11);

	public readonly LookupKey ResourceKey196 = new LookupKey(505475859, 11);

	public readonly LookupKey ResourceKey197 = new LookupKey(-454081623, 11);

	public readonly LookupKey ResourceKey198 = new LookupKey(2035519661, 2);

	public readonly LookupKey ResourceKey199 = new LookupKey(1426209330, 11);

	public readonly LookupKey ResourceKey200 = new LookupKey(-770592885, 11);

	public readonly LookupKey ResourceKey201 = new LookupKey(-2046031632, 11);

	public readonly LookupKey ResourceKey202 = new LookupKey(-1873561074, 2);

	public readonly LookupKey ResourceKey203 = new LookupKey(1220965455, 11);

	public readonly LookupKey ResourceKey204 = new LookupKey(-446967539, 11);

	public readonly LookupKey ResourceKey205 = new LookupKey(318386384, 11);

	public readonly LookupKey ResourceKey206 = new LookupKey(1704853819, 11);

	public readonly LookupKey ResourceKey207 = new LookupKey(365041809, 11);

	public readonly LookupKey ResourceKey208 = new LookupKey(-802124145, 11);

	public readonly LookupKey ResourceKey209 = new LookupKey(-2098033231, 11);

	public readonly LookupKey ResourceKey210 = new LookupKey(1181350872, 2);

	public readonly LookupKey ResourceKey211 = new LookupKey(1387813006, 11);

	public readonly LookupKey ResourceKey212 = new LookupKey(-1625026101, 11);

	public readonly LookupKey ResourceKey213 = new LookupKey(489910400, 2);

	public readonly LookupKey ResourceKey214 = new LookupKey(959785704, 11);

	/// <summary>
	/// Nothing in this class enumerates or counts the keys. Adding one means declaring another
	/// readonly field, with no list to update.
	/// </summary>
	public readonly LookupKey ResourceKey215 = new LookupKey(18156327, 11);

	/// <summary>
	/// This is the getter half of a method pair used instead of a property. It returns the value
	/// last stored by LegacyFlag(bool), or false on a new instance.
	/// </summary>
	public bool LegacyFlag()
	{
		return this.legacyFlag;
	}

	/// <summary>
	/// The argument named empty is stored as is, without checks. Nothing else in this class reacts
	/// to the change.
	/// </summary>
	public void LegacyFlag(bool empty)
	{
		this.legacyFlag = empty;
	}
}
