/// <summary>
/// Holds a code type and a code value, both set once by the constructor and read back through the
/// getters; the setters are private, so nothing outside the class can change them.
/// </summary>
internal sealed class CodeInfo
{
	private string _codeType;

	private string _code;

	public CodeInfo(string codeType, string code)
	{
		Guard.ThrowIfNull(code, "codeType");

		SetCodeType(codeType);
		SetCodeName(code);
	}

	public string GetCodeType()
	{
		return _codeType;
	}

	private void SetCodeType(string value)
	{
		_codeType = value;
	}

	public string GetCodeName()
	{
		return _code;
	}

	private void SetCodeName(string value)
	{
		_code = value;
	}
}
