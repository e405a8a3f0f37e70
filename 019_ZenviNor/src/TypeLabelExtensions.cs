/// <summary>
/// Maps LabelKind and ErrorKind2 values to display strings by looking up fixed numeric keys in
/// ResourceStrings2. Members without a case, and any value outside the enum, fall to default and
/// yield an empty string. Each call performs a fresh lookup; no result is cached here.
/// </summary>
internal static class TypeLabelExtensions
{
	public static string ToLabel(this LabelKind kind)
	{
		switch (kind)
		{
		case LabelKind.const_1:
			// Uses the same key as ErrorKind2.const_1 below, so both enums share this label.
			return ResourceStrings2.GetString(-923278399);
		case LabelKind.const_2:
			return ResourceStrings2.GetString(-923278382);
		case LabelKind.const_3:
			return ResourceStrings2.GetString(-923278426);
		case LabelKind.const_4:
			return ResourceStrings2.GetString(-923278424);
		case LabelKind.const_8:
			return ResourceStrings2.GetString(-923278405);
		case LabelKind.const_18:
			return ResourceStrings2.GetString(-923278455);
		case LabelKind.const_12:
			return ResourceStrings2.GetString(-923278494);
		case LabelKind.const_13:
			return ResourceStrings2.GetString(-923278480);
		case LabelKind.const_5:
			return ResourceStrings2.GetString(-923278505);
		case LabelKind.const_19:
			return ResourceStrings2.GetString(-923278504);
		// These members are named but fall through to default, so they return an empty string just
		// like unknown values; giving one a label means moving it to a case of its own.
		case LabelKind.const_6:
		case LabelKind.const_7:
		case LabelKind.const_9:
		case LabelKind.const_10:
		case LabelKind.const_11:
		case LabelKind.const_14:
		case LabelKind.const_15:
		case LabelKind.const_16:
		case LabelKind.const_17:
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Cases follow no numeric order; each listed member maps to its own key, and only const_1
	/// repeats a key from the LabelKind mapping above.
	/// </summary>
	public static string ToLabel(this ErrorKind2 kind)
	{
		switch (kind)
		{
		case ErrorKind2.const_1:
			return ResourceStrings2.GetString(-923278399);
		case ErrorKind2.const_2:
			return ResourceStrings2.GetString(-923278544);
		case ErrorKind2.const_15:
			return ResourceStrings2.GetString(-923278591);
		case ErrorKind2.const_13:
			return ResourceStrings2.GetString(-923278573);
		case ErrorKind2.const_12:
			return ResourceStrings2.GetString(-923278099);
		case ErrorKind2.const_9:
			return ResourceStrings2.GetString(-923278087);
		case ErrorKind2.const_5:
			return ResourceStrings2.GetString(-923278123);
		case ErrorKind2.const_16:
			return ResourceStrings2.GetString(-923278172);
		case ErrorKind2.const_14:
			return ResourceStrings2.GetString(-923278147);
		case ErrorKind2.const_10:
			return ResourceStrings2.GetString(-923278193);
		case ErrorKind2.const_8:
			return ResourceStrings2.GetString(-923278191);
		case ErrorKind2.const_6:
			return ResourceStrings2.GetString(-923278235);
		case ErrorKind2.const_3:
			return ResourceStrings2.GetString(-923278220);
		case ErrorKind2.const_11:
			return ResourceStrings2.GetString(-923278263);
		case ErrorKind2.const_7:
			return ResourceStrings2.GetString(-923278243);
		// const_4 shares default's empty string with values that have no case.
		case ErrorKind2.const_4:
		default:
			return string.Empty;
		}
	}
}
