/// <summary>
/// Holds a checkbox's checked, disabled, label and value state and turns it into a checkbox
/// InputElement2 through BuildCheckbox. BuildCheckbox adds a "checked" or "disabled" NamedFlag2
/// only when that flag is set, and it passes label and value on through aufo and aufp only when
/// they are non-null. SetValue keeps the previous value whenever TextDirectionAlt.bxfi returns true
/// for the new one.
/// </summary>
internal sealed class CheckboxModel
{
	private string label;

	private string value;

	private bool isChecked;

	private bool isDisabled;

	public CheckboxModel(bool isChecked)
	{
		this.isChecked = isChecked;
	}

	public bool GetChecked()
	{
		return isChecked;
	}

	public void SetChecked(bool isChecked)
	{
		this.isChecked = isChecked;
	}

	public bool GetDisabled()
	{
		return isDisabled;
	}

	public void SetDisabled(bool isDisabled)
	{
		this.isDisabled = isDisabled;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string label)
	{
		this.label = label;
	}

	public string GetValue()
	{
		return value;
	}

	public void SetValue(string value)
	{
		if (TextDirectionAlt.bxfi(value))
		{
			return;
		}
		this.value = value;
	}

	public InputElement2 BuildCheckbox()
	{
		InputElement2 input = new InputElement2(InputElement2.InputType.Checkbox);
		if (isChecked)
		{
			input.arvj().Add(new NamedFlag2("checked", true));
		}
		if (isDisabled)
		{
			input.arvj().Add(new NamedFlag2("disabled", true));
		}
		if (label != null)
		{
			input.aufo(label);
		}
		if (value != null)
		{
			input.aufp(value);
		}
		return input;
	}
}
