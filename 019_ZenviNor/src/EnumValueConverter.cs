/// <summary>
/// Checks a string against OptionKind names and keeps the parsed value. The name must match a
/// declared name exactly, with case, so numeric strings that Enum.Parse would accept are refused.
/// On refusal the stored value stays unchanged.
/// </summary>
internal class EnumValueConverter : NameValidator
{
	private OptionKind value;

	internal OptionKind GetValue()
	{
		return value;
	}

	private void SetValue(OptionKind newValue)
	{
		value = newValue;
	}

	internal override bool IsValidName(string name)
	{
		try
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			string[] names = typeof(OptionKind).GetEnumNames();
			bool flag = default(bool);
			foreach (string text in names)
			{
				if (text == name)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return false;
			}
			SetValue((OptionKind)global::System.Enum.Parse(typeof(OptionKind), name));
		}
		catch (global::System.Exception)
		{
			return false;
		}
		return true;
	}
}
