/*
 * Exception that pairs a numeric code with a title and message taken from resource strings, built
 * either from the code or from the title. LoadByCode and LoadByName read the same twenty code,
 * title and message triples, one keyed by number and one by title text, so a triple added to one
 * must be added to the other or the two kinds of constructor disagree. The two-argument
 * constructors load the table entry first and then overwrite only the message. Message returns the
 * stored field, not text passed to the base Exception.
 */
using System;

internal sealed class CodedException : Exception
{
	/// <summary>
	/// Stays 0 when the object is built from a title that matches none of the coded entries,
	/// including the two title-only entries at the end of LoadByName.
	/// </summary>
	private ushort code;
	private string title;
	/// <summary>
	/// Null when the code or title has no table entry and no explicit message was given; Message
	/// then returns null.
	/// </summary>
	private string message;

	public CodedException(ushort code)
	{
		this.code = code;
		this.LoadByCode(code);
	}

	public CodedException(string title)
	{
		this.title = title;
		this.LoadByName(title);
	}

	/// <summary>
	/// The table title and message are loaded first and only the message is replaced, so the table
	/// title stays alongside the caller's text.
	/// </summary>
	public CodedException(ushort code, string message)
	{
		this.code = code;
		this.LoadByCode(code);
		this.message = message;
	}

	public CodedException(string title, string message)
	{
		this.title = title;
		this.LoadByName(title);
		this.message = message;
	}

	public ushort GetCode()
	{
		return this.code;
	}

	public string GetTitle()
	{
		return this.title;
	}

	public override string Message
	{
		get
		{
			return this.message;
		}
	}

	/// <summary>
	/// Takes an int although the constructors pass a ushort. Only codes 1, 3, 4, 5, 7, 8, 9, 11 to
	/// 15 and 18 to 25 have entries; any other code, such as 0, 2, 6, 10, 16 or 17, leaves title
	/// and message as they were, which is null during construction. For example, code 3 sets the
	/// title and message read from the two resource ids in its case.
	/// </summary>
	internal void LoadByCode(int value)
	{
		switch (value)
		{
			case 1:
				this.title = ResourceStrings2.GetString(-923708058);
				this.message = ResourceStrings2.GetString(-923708047);
				break;
			case 3:
				this.title = ResourceStrings2.GetString(-923708124);
				this.message = ResourceStrings2.GetString(-923708104);
				break;
			case 4:
				this.title = ResourceStrings2.GetString(-923707664);
				this.message = ResourceStrings2.GetString(-923707689);
				break;
			case 5:
				this.title = ResourceStrings2.GetString(-923707716);
				this.message = ResourceStrings2.GetString(-923707760);
				break;
			case 7:
				this.title = ResourceStrings2.GetString(-923707838);
				this.message = ResourceStrings2.GetString(-923707871);
				break;
			case 8:
				this.title = ResourceStrings2.GetString(-923707893);
				this.message = ResourceStrings2.GetString(-923707417);
				break;
			case 9:
				this.title = ResourceStrings2.GetString(-923707441);
				this.message = ResourceStrings2.GetString(-923707481);
				break;
			case 11:
				this.title = ResourceStrings2.GetString(-923707519);
				this.message = ResourceStrings2.GetString(-923707495);
				break;
			case 12:
				this.title = ResourceStrings2.GetString(-923707584);
				this.message = ResourceStrings2.GetString(-923707554);
				break;
			case 13:
				this.title = ResourceStrings2.GetString(-923707639);
				this.message = ResourceStrings2.GetString(-923703062);
				break;
			case 14:
				this.title = ResourceStrings2.GetString(-923703080);
				this.message = ResourceStrings2.GetString(-923703117);
				break;
			case 15:
				this.title = ResourceStrings2.GetString(-923703190);
				this.message = ResourceStrings2.GetString(-923703231);
				break;
			case 18:
				this.title = ResourceStrings2.GetString(-923703292);
				this.message = ResourceStrings2.GetString(-923703280);
				break;
			case 19:
				this.title = ResourceStrings2.GetString(-923702785);
				this.message = ResourceStrings2.GetString(-923702836);
				break;
			case 20:
				this.title = ResourceStrings2.GetString(-923702868);
				this.message = ResourceStrings2.GetString(-923702853);
				break;
			case 21:
				this.title = ResourceStrings2.GetString(-923702886);
				this.message = ResourceStrings2.GetString(-923702925);
				break;
			case 22:
				this.title = ResourceStrings2.GetString(-923703005);
				this.message = ResourceStrings2.GetString(-923702982);
				break;
			case 23:
				this.title = ResourceStrings2.GetString(-923702553);
				this.message = ResourceStrings2.GetString(-923702540);
				break;
			case 24:
				this.title = ResourceStrings2.GetString(-923702571);
				this.message = ResourceStrings2.GetString(-923702614);
				break;
			case 25:
				this.title = ResourceStrings2.GetString(-923702715);
				this.message = ResourceStrings2.GetString(-923702704);
				break;
		}
	}

	/// <summary>
	/// Compares the name with ==, an ordinal case-sensitive match, against each title string in
	/// turn and stops at the first hit. A match sets code and message but not the title, which the
	/// constructor already stored; a null or unmatched name sets nothing. Passing the title that
	/// LoadByCode gives code 3 yields code 3 and the same message.
	/// </summary>
	internal void LoadByName(string name)
	{
		if (name == ResourceStrings2.GetString(-923708058))
		{
			this.code = 1;
			this.message = ResourceStrings2.GetString(-923708047);
		}
		else if (name == ResourceStrings2.GetString(-923708124))
		{
			this.code = 3;
			this.message = ResourceStrings2.GetString(-923708104);
		}
		else if (name == ResourceStrings2.GetString(-923707664))
		{
			this.code = 4;
			this.message = ResourceStrings2.GetString(-923707689);
		}
		else if (name == ResourceStrings2.GetString(-923707716))
		{
			this.code = 5;
			this.message = ResourceStrings2.GetString(-923707760);
		}
		else if (name == ResourceStrings2.GetString(-923707838))
		{
			this.code = 7;
			this.message = ResourceStrings2.GetString(-923707871);
		}
		else if (name == ResourceStrings2.GetString(-923707893))
		{
			this.code = 8;
			this.message = ResourceStrings2.GetString(-923707417);
		}
		else if (name == ResourceStrings2.GetString(-923707441))
		{
			this.code = 9;
			this.message = ResourceStrings2.GetString(-923707481);
		}
		else if (name == ResourceStrings2.GetString(-923707519))
		{
			this.code = 11;
			this.message = ResourceStrings2.GetString(-923707495);
		}
		else if (name == ResourceStrings2.GetString(-923707584))
		{
			this.code = 12;
			this.message = ResourceStrings2.GetString(-923707554);
		}
		else if (name == ResourceStrings2.GetString(-923707639))
		{
			this.code = 13;
			this.message = ResourceStrings2.GetString(-923703062);
		}
		else if (name == ResourceStrings2.GetString(-923703080))
		{
			this.code = 14;
			this.message = ResourceStrings2.GetString(-923703117);
		}
		else if (name == ResourceStrings2.GetString(-923703190))
		{
			this.code = 15;
			this.message = ResourceStrings2.GetString(-923703231);
		}
		else if (name == ResourceStrings2.GetString(-923703292))
		{
			this.code = 18;
			this.message = ResourceStrings2.GetString(-923703280);
		}
		else if (name == ResourceStrings2.GetString(-923702785))
		{
			this.code = 19;
			this.message = ResourceStrings2.GetString(-923702836);
		}
		else if (name == ResourceStrings2.GetString(-923702868))
		{
			this.code = 20;
			this.message = ResourceStrings2.GetString(-923702853);
		}
		else if (name == ResourceStrings2.GetString(-923702886))
		{
			this.code = 21;
			this.message = ResourceStrings2.GetString(-923702925);
		}
		else if (name == ResourceStrings2.GetString(-923703005))
		{
			this.code = 22;
			this.message = ResourceStrings2.GetString(-923702982);
		}
		else if (name == ResourceStrings2.GetString(-923702553))
		{
			this.code = 23;
			this.message = ResourceStrings2.GetString(-923702540);
		}
		else if (name == ResourceStrings2.GetString(-923702571))
		{
			this.code = 24;
			this.message = ResourceStrings2.GetString(-923702614);
		}
		else if (name == ResourceStrings2.GetString(-923702715))
		{
			this.code = 25;
			this.message = ResourceStrings2.GetString(-923702704);
		}
		else if (name == ResourceStrings2.GetString(-923702724))
		{
			this.message = ResourceStrings2.GetString(-923702303);
		}
		else if (name == ResourceStrings2.GetString(-923702776))
		{
			this.message = ResourceStrings2.GetString(-923702353);
		}
	}
}
