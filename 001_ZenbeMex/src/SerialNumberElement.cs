/// 
/// Serial number integer (INTEGER serial-number)
/// 
internal sealed class SerialNumberElement : TFE
{

	/// 
	/// Internal constructor.
	/// 
	public SerialNumberElement(bool constructed, bool flag, byte[] data) : base(CFE.SERIAL_NUMBER, constructed, flag, data)
	{
	}

	/// 
	/// Allows to create new object. Use this constructor if you want to create new object before encoding.
	/// 
	/// "Constructed" flag value.
	/// Serial value.
	public SerialNumberElement(bool constructed, long serial) : base(CFE.SERIAL_NUMBER, constructed, false, SerialNumberElement.EncodeValue(serial))
	{
	}

	/// 
	/// Internal conversion function.
	/// 
	/// Value to convert.
	/// Byte encoding of the specified value.
	protected static byte[] EncodeValue(long value)
	{
		// A negative serial is reinterpreted as unsigned, and GetValue casts back, so the 64-bit
		// pattern round-trips.
		return eFq.V3((ulong)value);
	}

	/// 
	/// Return current serial value.
	/// 
	public long GetValue()
	{
		return (long)eFq.L3(t);
	}
}
