/// <summary>
/// Builds a lookup from small integer keys to text fetched through ResourceStrings.GetString, and
/// exposes it through a shared instance and an integer indexer. The static constructor creates the
/// single instance and fills the dictionary with keys 0 through 257. Every entry is therefore
/// loaded eagerly the first time the type is touched, not on each lookup. Callers obtain the object
/// through Instance() and then read entries with the indexer. Because the dictionary is static, any
/// instance sees the same table, and nothing writes to it after construction, so lookups only read
/// shared state.
/// </summary>
internal sealed class StringTable2
{
	/// <summary>
	/// Shared object handed out by Instance(). It holds no fields of its own and only gives callers
	/// something through which to use the indexer.
	/// </summary>
	private static StringTable2 instance;

	/// <summary>
	/// Key-to-text table shared by all callers. It is written only by the static constructor, and
	/// its keys are the consecutive integers 0 to 257, 258 entries in all.
	/// </summary>
	private static global::System.Collections.Generic.Dictionary<int, string> strings;

	/// <summary>
	/// Looks the key up directly in the static dictionary with no bounds check or fallback. A key
	/// outside 0 to 257, for example 258 or -1, makes the Dictionary indexer throw
	/// KeyNotFoundException rather than return null or an empty string.
	/// </summary>
	public string this[int index] => strings[index];

	/// <summary>
	/// The runtime runs this constructor once, before the first static member access or the first
	/// instance creation. The table is therefore complete before Instance() or the indexer can be
	/// reached, and concurrent first uses wait for it to finish.
	/// </summary>
	static StringTable2()
	{
		// Assigning the instance before the table exists does no harm, because no caller can reach
		// the type until this whole constructor has returned.
		instance = new StringTable2();
		strings = new global::System.Collections.Generic.Dictionary<int, string>();
		// Each entry pairs a key with the string ResourceStrings.GetString returns for the given
		// numeric argument. Dictionary.Add throws ArgumentException on a repeated key, so a new
		// entry needs a new key. Any exception thrown here or inside GetString surfaces to callers
		// as TypeInitializationException, and the type stays unusable afterwards.
		strings.Add(0, ResourceStrings.GetString(-1405744654));
		strings.Add(1, ResourceStrings.GetString(-1405740617));
		strings.Add(2, ResourceStrings.GetString(-1405740613));
		strings.Add(3, ResourceStrings.GetString(-1405731337));
		strings.Add(4, ResourceStrings.GetString(-1405731333));
		strings.Add(5, ResourceStrings.GetString(-1405731572));
		strings.Add(6, ResourceStrings.GetString(-1405731553));
		strings.Add(7, ResourceStrings.GetString(-1405731540));
		strings.Add(8, ResourceStrings.GetString(-1405731535));
		strings.Add(9, ResourceStrings.GetString(-1405731517));
		strings.Add(10, ResourceStrings.GetString(-1405732542));
		strings.Add(11, ResourceStrings.GetString(-1405731488));
		strings.Add(12, ResourceStrings.GetString(-1405731472));
		strings.Add(13, ResourceStrings.GetString(-1405731199));
		strings.Add(14, ResourceStrings.GetString(-1405731184));
		strings.Add(15, ResourceStrings.GetString(-1405731161));
		strings.Add(16, ResourceStrings.GetString(-1405731157));
		strings.Add(17, ResourceStrings.GetString(-1405731140));
		strings.Add(18, ResourceStrings.GetString(-1405731135));
		strings.Add(19, ResourceStrings.GetString(-1405731115));
		strings.Add(20, ResourceStrings.GetString(-1405731112));
		strings.Add(21, ResourceStrings.GetString(-1405731090));
		strings.Add(22, ResourceStrings.GetString(-1405731084));
		strings.Add(23, ResourceStrings.GetString(-1405731080));
		strings.Add(24, ResourceStrings.GetString(-1405731313));
		strings.Add(25, ResourceStrings.GetString(-1405731310));
		strings.Add(26, ResourceStrings.GetString(-1405731304));
		strings.Add(27, ResourceStrings.GetString(-1405731284));
		strings.Add(28, ResourceStrings.GetString(-1405731280));
		strings.Add(29, ResourceStrings.GetString(-1405731257));
		strings.Add(30, ResourceStrings.GetString(-1405731253));
		strings.Add(31, ResourceStrings.GetString(-1405731237));
		strings.Add(32, ResourceStrings.GetString(-1405731218));
		strings.Add(33, ResourceStrings.GetString(-1405731214));
		strings.Add(34, ResourceStrings.GetString(-1405730940));
		strings.Add(35, ResourceStrings.GetString(-1405730921));
		strings.Add(36, ResourceStrings.GetString(-1405730916));
		strings.Add(37, ResourceStrings.GetString(-1405730908));
		strings.Add(38, ResourceStrings.GetString(-1405730900));
		strings.Add(39, ResourceStrings.GetString(-1405730892));
		strings.Add(40, ResourceStrings.GetString(-1405730884));
		strings.Add(41, ResourceStrings.GetString(-1405730876));
		strings.Add(42, ResourceStrings.GetString(-1405730868));
		strings.Add(43, ResourceStrings.GetString(-1405730860));
		strings.Add(44, ResourceStrings.GetString(-1405730852));
		strings.Add(45, ResourceStrings.GetString(-1405730844));
		strings.Add(46, ResourceStrings.GetString(-1405730836));
		strings.Add(47, ResourceStrings.GetString(-1405730828));
		strings.Add(48, ResourceStrings.GetString(-1405730820));
		strings.Add(49, ResourceStrings.GetString(-1405731068));
		strings.Add(50, ResourceStrings.GetString(-1405731060));
		strings.Add(51, ResourceStrings.GetString(-1405731052));
		strings.Add(52, ResourceStrings.GetString(-1405731044));
		strings.Add(53, ResourceStrings.GetString(-1405731036));
		strings.Add(54, ResourceStrings.GetString(-1405731028));
		strings.Add(55, ResourceStrings.GetString(-1405731020));
		strings.Add(56, ResourceStrings.GetString(-1405731012));
		strings.Add(57, ResourceStrings.GetString(-1405731004));
		strings.Add(58, ResourceStrings.GetString(-1405730996));
		strings.Add(59, ResourceStrings.GetString(-1405730988));
		strings.Add(60, ResourceStrings.GetString(-1405730980));
		strings.Add(61, ResourceStrings.GetString(-1405730972));
		strings.Add(62, ResourceStrings.GetString(-1405730964));
		strings.Add(63, ResourceStrings.GetString(-1405730950));
		strings.Add(64, ResourceStrings.GetString(-1405732726));
		strings.Add(65, ResourceStrings.GetString(-1405732711));
		strings.Add(66, ResourceStrings.GetString(-1405732681));
		strings.Add(67, ResourceStrings.GetString(-1405731937));
		strings.Add(68, ResourceStrings.GetString(-1405732652));
		strings.Add(69, ResourceStrings.GetString(-1405732644));
		strings.Add(70, ResourceStrings.GetString(-1405732636));
		strings.Add(71, ResourceStrings.GetString(-1405732628));
		strings.Add(72, ResourceStrings.GetString(-1405732620));
		strings.Add(73, ResourceStrings.GetString(-1405732612));
		strings.Add(74, ResourceStrings.GetString(-1405737288));
		strings.Add(75, ResourceStrings.GetString(-1405732860));
		strings.Add(76, ResourceStrings.GetString(-1405732852));
		strings.Add(77, ResourceStrings.GetString(-1405732844));
		strings.Add(78, ResourceStrings.GetString(-1405732836));
		strings.Add(79, ResourceStrings.GetString(-1405732828));
		strings.Add(80, ResourceStrings.GetString(-1405732820));
		strings.Add(81, ResourceStrings.GetString(-1405732812));
		strings.Add(82, ResourceStrings.GetString(-1405732804));
		strings.Add(83, ResourceStrings.GetString(-1405732796));
		strings.Add(84, ResourceStrings.GetString(-1405732788));
		strings.Add(85, ResourceStrings.GetString(-1405732780));
		strings.Add(86, ResourceStrings.GetString(-1405732772));
		strings.Add(87, ResourceStrings.GetString(-1405732764));
		strings.Add(88, ResourceStrings.GetString(-1405732756));
		strings.Add(89, ResourceStrings.GetString(-1405732748));
		strings.Add(90, ResourceStrings.GetString(-1405732740));
		strings.Add(91, ResourceStrings.GetString(-1405732476));
		strings.Add(92, ResourceStrings.GetString(-1405732468));
		strings.Add(93, ResourceStrings.GetString(-1405732460));
		strings.Add(94, ResourceStrings.GetString(-1405732452));
		strings.Add(95, ResourceStrings.GetString(-1405732436));
		strings.Add(96, ResourceStrings.GetString(-1405732430));
		strings.Add(97, ResourceStrings.GetString(-1405732413));
		strings.Add(98, ResourceStrings.GetString(-1405744234));
		strings.Add(99, ResourceStrings.GetString(-1405744213));
		strings.Add(100, ResourceStrings.GetString(-1405744192));
		strings.Add(101, ResourceStrings.GetString(-1405744173));
		strings.Add(102, ResourceStrings.GetString(-1405744309));
		strings.Add(103, ResourceStrings.GetString(-1405744257));
		strings.Add(104, ResourceStrings.GetString(-1405745975));
		strings.Add(105, ResourceStrings.GetString(-1405746160));
		strings.Add(106, ResourceStrings.GetString(-1405746109));
		strings.Add(107, ResourceStrings.GetString(-1405746139));
		strings.Add(108, ResourceStrings.GetString(-1405746125));
		strings.Add(109, ResourceStrings.GetString(-1405746088));
		strings.Add(110, ResourceStrings.GetString(-1405746092));
		strings.Add(111, ResourceStrings.GetString(-1405746067));
		strings.Add(112, ResourceStrings.GetString(-1405746052));
		strings.Add(113, ResourceStrings.GetString(-1405745745));
		strings.Add(114, ResourceStrings.GetString(-1405745791));
		strings.Add(115, ResourceStrings.GetString(-1405745761));
		strings.Add(116, ResourceStrings.GetString(-1405745744));
		strings.Add(117, ResourceStrings.GetString(-1405745693));
		strings.Add(118, ResourceStrings.GetString(-1405745723));
		strings.Add(119, ResourceStrings.GetString(-1405745709));
		strings.Add(120, ResourceStrings.GetString(-1405745676));
		strings.Add(121, ResourceStrings.GetString(-1405745671));
		strings.Add(122, ResourceStrings.GetString(-1405745880));
		strings.Add(123, ResourceStrings.GetString(-1405745910));
		strings.Add(124, ResourceStrings.GetString(-1405745896));
		strings.Add(125, ResourceStrings.GetString(-1405745859));
		strings.Add(126, ResourceStrings.GetString(-1405745837));
		strings.Add(127, ResourceStrings.GetString(-1405745534));
		strings.Add(128, ResourceStrings.GetString(-1405745820));
		strings.Add(129, ResourceStrings.GetString(-1405745806));
		strings.Add(130, ResourceStrings.GetString(-1405732157));
		strings.Add(131, ResourceStrings.GetString(-1405744604));
		strings.Add(132, ResourceStrings.GetString(-1405732383));
		strings.Add(133, ResourceStrings.GetString(-1405732364));
		strings.Add(134, ResourceStrings.GetString(-1405732575));
		strings.Add(135, ResourceStrings.GetString(-1405732351));
		strings.Add(136, ResourceStrings.GetString(-1405732111));
		strings.Add(137, ResourceStrings.GetString(-1405733662));
		strings.Add(138, ResourceStrings.GetString(-1405744579));
		strings.Add(139, ResourceStrings.GetString(-1405743270));
		strings.Add(140, ResourceStrings.GetString(-1405744439));
		strings.Add(141, ResourceStrings.GetString(-1405731933));
		strings.Add(142, ResourceStrings.GetString(-1405731855));
		strings.Add(143, ResourceStrings.GetString(-1405740590));
		strings.Add(144, ResourceStrings.GetString(-1405732002));
		strings.Add(145, ResourceStrings.GetString(-1405733754));
		strings.Add(146, ResourceStrings.GetString(-1405740571));
		strings.Add(147, ResourceStrings.GetString(-1405744401));
		strings.Add(148, ResourceStrings.GetString(-1405740556));
		strings.Add(149, ResourceStrings.GetString(-1405740796));
		strings.Add(150, ResourceStrings.GetString(-1405732586));
		strings.Add(151, ResourceStrings.GetString(-1405744448));
		strings.Add(152, ResourceStrings.GetString(-1405740781));
		strings.Add(153, ResourceStrings.GetString(-1405740767));
		strings.Add(154, ResourceStrings.GetString(-1405740751));
		strings.Add(155, ResourceStrings.GetString(-1405740733));
		strings.Add(156, ResourceStrings.GetString(-1405740728));
		strings.Add(157, ResourceStrings.GetString(-1405731993));
		strings.Add(158, ResourceStrings.GetString(-1405733744));
		strings.Add(159, ResourceStrings.GetString(-1405740709));
		strings.Add(160, ResourceStrings.GetString(-1405733713));
		strings.Add(161, ResourceStrings.GetString(-1405733688));
		strings.Add(162, ResourceStrings.GetString(-1405731968));
		strings.Add(163, ResourceStrings.GetString(-1405732400));
		strings.Add(164, ResourceStrings.GetString(-1405744461));
		strings.Add(165, ResourceStrings.GetString(-1405740689));
		strings.Add(166, ResourceStrings.GetString(-1405732580));
		strings.Add(167, ResourceStrings.GetString(-1405740687));
		strings.Add(168, ResourceStrings.GetString(-1405740401));
		strings.Add(169, ResourceStrings.GetString(-1405732497));
		strings.Add(170, ResourceStrings.GetString(-1405732266));
		strings.Add(171, ResourceStrings.GetString(-1405732253));
		strings.Add(172, ResourceStrings.GetString(-1405740397));
		strings.Add(173, ResourceStrings.GetString(-1405744218));
		strings.Add(174, ResourceStrings.GetString(-1405744193));
		strings.Add(175, ResourceStrings.GetString(-1405746032));
		strings.Add(176, ResourceStrings.GetString(-1405733749));
		strings.Add(177, ResourceStrings.GetString(-1405733667));
		strings.Add(178, ResourceStrings.GetString(-1405732162));
		strings.Add(179, ResourceStrings.GetString(-1405732019));
		strings.Add(180, ResourceStrings.GetString(-1405732528));
		strings.Add(181, ResourceStrings.GetString(-1405732294));
		strings.Add(182, ResourceStrings.GetString(-1405732668));
		strings.Add(183, ResourceStrings.GetString(-1405731501));
		strings.Add(184, ResourceStrings.GetString(-1405744637));
		strings.Add(185, ResourceStrings.GetString(-1405740374));
		strings.Add(186, ResourceStrings.GetString(-1405745512));
		strings.Add(187, ResourceStrings.GetString(-1405745921));
		strings.Add(188, ResourceStrings.GetString(-1405732601));
		strings.Add(189, ResourceStrings.GetString(-1405732557));
		strings.Add(190, ResourceStrings.GetString(-1405732485));
		strings.Add(191, ResourceStrings.GetString(-1405732201));
		strings.Add(192, ResourceStrings.GetString(-1405732192));
		strings.Add(193, ResourceStrings.GetString(-1405732183));
		strings.Add(194, ResourceStrings.GetString(-1405732140));
		strings.Add(195, ResourceStrings.GetString(-1405732124));
		strings.Add(196, ResourceStrings.GetString(-1405732334));
		strings.Add(197, ResourceStrings.GetString(-1405732305));
		strings.Add(198, ResourceStrings.GetString(-1405732238));
		strings.Add(199, ResourceStrings.GetString(-1405744520));
		strings.Add(200, ResourceStrings.GetString(-1405744156));
		strings.Add(201, ResourceStrings.GetString(-1405744521));
		strings.Add(202, ResourceStrings.GetString(-1405744142));
		strings.Add(203, ResourceStrings.GetString(-1405744382));
		strings.Add(204, ResourceStrings.GetString(-1405744361));
		strings.Add(205, ResourceStrings.GetString(-1405744360));
		strings.Add(206, ResourceStrings.GetString(-1405744330));
		strings.Add(207, ResourceStrings.GetString(-1405744314));
		strings.Add(208, ResourceStrings.GetString(-1405744292));
		strings.Add(209, ResourceStrings.GetString(-1405744287));
		strings.Add(210, ResourceStrings.GetString(-1405740356));
		strings.Add(211, ResourceStrings.GetString(-1405746033));
		strings.Add(212, ResourceStrings.GetString(-1405745994));
		strings.Add(213, ResourceStrings.GetString(-1405745989));
		strings.Add(214, ResourceStrings.GetString(-1405745959));
		strings.Add(215, ResourceStrings.GetString(-1405733708));
		strings.Add(216, ResourceStrings.GetString(-1405731913));
		strings.Add(217, ResourceStrings.GetString(-1405731900));
		strings.Add(218, ResourceStrings.GetString(-1405731896));
		strings.Add(219, ResourceStrings.GetString(-1405731875));
		strings.Add(220, ResourceStrings.GetString(-1405731871));
		strings.Add(221, ResourceStrings.GetString(-1405732096));
		strings.Add(222, ResourceStrings.GetString(-1405732073));
		strings.Add(223, ResourceStrings.GetString(-1405732071));
		strings.Add(224, ResourceStrings.GetString(-1405732044));
		strings.Add(225, ResourceStrings.GetString(-1405732039));
		strings.Add(226, ResourceStrings.GetString(-1405731979));
		strings.Add(227, ResourceStrings.GetString(-1405733689));
		strings.Add(228, ResourceStrings.GetString(-1405746011));
		strings.Add(229, ResourceStrings.GetString(-1405745842));
		strings.Add(230, ResourceStrings.GetString(-1405746161));
		strings.Add(231, ResourceStrings.GetString(-1405745496));
		strings.Add(232, ResourceStrings.GetString(-1405744620));
		strings.Add(233, ResourceStrings.GetString(-1405744423));
		strings.Add(234, ResourceStrings.GetString(-1405744546));
		strings.Add(235, ResourceStrings.GetString(-1405745942));
		strings.Add(236, ResourceStrings.GetString(-1405745513));
		strings.Add(237, ResourceStrings.GetString(-1405744385));
		strings.Add(238, ResourceStrings.GetString(-1405744599));
		strings.Add(239, ResourceStrings.GetString(-1405744566));
		strings.Add(240, ResourceStrings.GetString(-1405744540));
		strings.Add(241, ResourceStrings.GetString(-1405733974));
		strings.Add(242, ResourceStrings.GetString(-1405733960));
		strings.Add(243, ResourceStrings.GetString(-1405733930));
		strings.Add(244, ResourceStrings.GetString(-1405734146));
		strings.Add(245, ResourceStrings.GetString(-1405734175));
		strings.Add(246, ResourceStrings.GetString(-1405734400));
		strings.Add(247, ResourceStrings.GetString(-1405740352));
		strings.Add(248, ResourceStrings.GetString(-1405740332));
		strings.Add(249, ResourceStrings.GetString(-1405740327));
		strings.Add(250, ResourceStrings.GetString(-1405740310));
		strings.Add(251, ResourceStrings.GetString(-1405740293));
		strings.Add(252, ResourceStrings.GetString(-1405740534));
		strings.Add(253, ResourceStrings.GetString(-1405740515));
		strings.Add(254, ResourceStrings.GetString(-1405740498));
		strings.Add(255, ResourceStrings.GetString(-1405740493));
		strings.Add(256, ResourceStrings.GetString(-1405740476));
		// The last key is 257, where the indexer's valid range ends. Extending the table means
		// adding keys from 258 onward, in any order, as long as none repeats.
		strings.Add(257, ResourceStrings.GetString(-1405740471));
	}

	/// <summary>
	/// Returns the same object on every call. It never creates a new one and never returns null,
	/// since the field is set in the static constructor before this method can run.
	/// </summary>
	public static StringTable2 Instance()
	{
		return instance;
	}
}
/// <summary>
/// Writes arrays of 16-, 32- and 64-bit integers, floats and doubles into caller-supplied byte
/// buffers. Each element is handed to BigEndianConverter.PutBytes at an offset of the element's
/// index times its size in bytes, always starting from buffer index 0. It reports big-endian as its
/// byte order to the BaseReader2 base.
/// </summary>
internal class Int32Writer : BaseReader2
{
	/// <summary>
	/// Overrides the base class's byte-order hook with a fixed answer, so every instance reports
	/// BigEndian whatever ByteSource it was built on.
	/// </summary>
	protected internal override ByteOrder ByteOrder()
	{
		return global::ByteOrder.BigEndian;
	}

	/// <summary>
	/// Keeps no state of its own: the ByteSource goes straight to the BaseReader2 constructor, and
	/// the write methods below use only their arguments.
	/// </summary>
	public Int32Writer(ByteSource source)
		: base(source)
	{
	}

	/// <summary>
	/// Needs room for values.Length * 4 bytes from index 0. For values {7, -1} the two numbers go
	/// to offsets 0 and 4, covering bytes 0 through 7. An empty array writes nothing and leaves the
	/// buffer as it was.
	/// </summary>
	protected override void WriteInt32s(int[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			// Casting the buffer to IList<byte> makes overload resolution pick a PutBytes overload
			// that takes that interface, while the other loops pass the byte array as it is.
			BigEndianConverter.PutBytes(values[i], (global::System.Collections.Generic.IList<byte>)buffer, i * 4);
		}
	}

	/// <summary>
	/// Same four-byte stride as the signed version, so uint values land at offsets 0, 4, 8 and
	/// onward, and the buffer needs values.Length * 4 bytes.
	/// </summary>
	protected override void WriteUInt32s(uint[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			BigEndianConverter.PutBytes(values[i], buffer, i * 4);
		}
	}

	/// <summary>
	/// 16-bit values use a stride of two, so three shorts occupy bytes 0 to 5 and the buffer needs
	/// values.Length * 2 bytes.
	/// </summary>
	protected override void WriteInt16s(short[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			BigEndianConverter.PutBytes(values[i], buffer, i * 2);
		}
	}

	/// <summary>
	/// Unsigned 16-bit counterpart with the same two-byte stride; value i starts at byte i * 2.
	/// </summary>
	protected override void WriteUInt16s(ushort[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			BigEndianConverter.PutBytes(values[i], buffer, i * 2);
		}
	}

	/// <summary>
	/// Single-precision floats take four bytes each, so value i starts at byte i * 4, matching the
	/// 32-bit integer loops.
	/// </summary>
	protected override void WriteSingles(float[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			BigEndianConverter.PutBytes(values[i], buffer, i * 4);
		}
	}

	/// <summary>
	/// Doubles take eight bytes each; with two values the second starts at byte 8, and the buffer
	/// needs at least 16 bytes.
	/// </summary>
	protected override void WriteDoubles(double[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			BigEndianConverter.PutBytes(values[i], buffer, i * 8);
		}
	}

	/// <summary>
	/// Signed 64-bit values use the same eight-byte stride as the doubles; three values fill bytes
	/// 0 through 23.
	/// </summary>
	protected override void WriteInt64s(long[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			BigEndianConverter.PutBytes(values[i], buffer, i * 8);
		}
	}

	/// <summary>
	/// Unsigned 64-bit counterpart of WriteInt64s, with identical offsets and the same buffer size
	/// rule.
	/// </summary>
	protected override void WriteUInt64s(ulong[] values, byte[] buffer)
	{
		for (int i = 0; i < values.Length; i++)
		{
			BigEndianConverter.PutBytes(values[i], buffer, i * 8);
		}
	}
}
/// <summary>
/// Produces a System.Guid from a byte array or a stream range. It passes the input to a freshly
/// made cu object's d method and hands the result to the Guid constructor. The one-argument
/// overloads cover the whole input by forwarding offset 0 and the full length to the three-argument
/// ones, and nothing is kept between calls.
/// </summary>
internal static class GuidReader
{
	/// <summary>
	/// Uses the entire array. A null array throws NullReferenceException here, when data.Length is
	/// read, before any conversion starts.
	/// </summary>
	public static global::System.Guid FromBytes(byte[] data)
	{
		return FromBytes(data, 0, data.Length);
	}

	/// <summary>
	/// Passes offset 0 and the stream's Length narrowed to int. The stream must therefore be able
	/// to report a Length, which is read before any conversion starts.
	/// </summary>
	public static global::System.Guid FromStream(global::System.IO.Stream stream)
	{
		return FromStream(stream, 0, (int)stream.Length);
	}

	/// <summary>
	/// A new cu is created on every call, so concurrent calls share no converter object. The
	/// compile-time type of what d returns decides which Guid constructor overload runs.
	/// </summary>
	public static global::System.Guid FromBytes(byte[] data, int offset, int count)
	{
		cu converter = new cu();
		// Whatever d produces for the given offset and count goes straight into the Guid
		// constructor, so any input the constructor rejects surfaces as that constructor's
		// exception.
		return new global::System.Guid(converter.d(data, offset, count));
	}

	/// <summary>
	/// Stream counterpart of the array overload. It likewise builds a fresh cu per call and wraps
	/// the result of d in a new Guid, passing offset and count through unchanged.
	/// </summary>
	public static global::System.Guid FromStream(global::System.IO.Stream stream, int offset, int count)
	{
		cu converter = new cu();
		return new global::System.Guid(converter.d(stream, offset, count));
	}
}
