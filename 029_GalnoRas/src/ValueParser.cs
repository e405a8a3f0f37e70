/// <summary>
/// Parses a tab-size value from a token stream, returning null and adding one located error on
/// every failure. After leading whitespace it reads one preserved token. That token can be an
/// identifier matched case-sensitively to the entries for TabSizeValue.Auto, Initial and Inherit,
/// an integer number (reals and nonzero negatives rejected), or a non-negative dimension with a
/// known unit. A semicolon in place of the value is pushed back with Rewind(1) and reported.
/// FinishParse accepts the value only if, after whitespace, the stream ends or a semicolon follows,
/// left unread; "4 5" fails there.
/// </summary>
internal static class ValueParser {
	internal static System.Nullable<TabSizeValue> TryParseValue(CssTokenStream stream, RuleCollection errors) {
		ComponentValueItem item;
		NumericValue2 number;
		NumberToken numberToken;
		NamedDimensionToken dimension;
		string keyword;
		CssLength2.Unit unit;
		int skipped = stream.ConsumeWhitespace();
		if (stream.IsAtEnd()) {
			errors.Add(new FileLocation(stream.GetTarget(), StringTable.Lookup(678556977)));
			return default(System.Nullable<TabSizeValue>);
		}
		item = stream.Read();
		if (item.GetValueType() != ComponentValueKind.PreservedToken) {
			errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678557005), item.GetValueType().ToString(), item.ToString())));
			return default(System.Nullable<TabSizeValue>);
		}
		if (item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken) {
			stream.Rewind(1);
			errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678556706), skipped)));
			return default(System.Nullable<TabSizeValue>);
		}
		if (item.GetPreservedToken().GetTokenType() == CssTokenType.IdentToken) {
			keyword = ((IdentifierNode)item.GetPreservedToken()).GetName();
			if (string.Equals(StringTable.Lookup(678468093), keyword, System.StringComparison.Ordinal)) {
				return FinishParse(stream, errors, TabSizeValue.Auto);
			}
			if (string.Equals(StringTable.Lookup(678468047), keyword, System.StringComparison.Ordinal)) {
				return FinishParse(stream, errors, TabSizeValue.Initial);
			}
			if (string.Equals(StringTable.Lookup(678467897), keyword, System.StringComparison.Ordinal)) {
				return FinishParse(stream, errors, TabSizeValue.Inherit);
			}
			errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678546345), keyword)));
			return default(System.Nullable<TabSizeValue>);
		}

		if (item.GetPreservedToken().GetTokenType() == CssTokenType.NumberToken) {
			numberToken = (NumberToken)item.GetPreservedToken();
			number = numberToken.GetValue();
			if (number.GetKind() == NumericValue2.NumericKind.Real) {
				errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678546182), number.ToString())));
				return default(System.Nullable<TabSizeValue>);
			}
			if (!number.IsZero()) {
				if (number.GetSign() == NumericValue2.SignMode.Minus) {
					errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678546144), number.ToString())));
					return default(System.Nullable<TabSizeValue>);
				}
			}
			return FinishParse(stream, errors, TabSizeValue.FromNumber(number.ToInt32()));
		}

		CssLength2 length;
		if (item.GetPreservedToken().GetTokenType() == CssTokenType.DimensionToken) {
			dimension = (NamedDimensionToken)item.GetPreservedToken();
			number = dimension.GetValue();
			if (number.GetSign() == NumericValue2.SignMode.Minus) {
				errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678545991), dimension.ToString())));
				return default(System.Nullable<TabSizeValue>);
			}
			unit = CssLength2.ParseUnit(dimension.GetDimensionName());
			if (unit == CssLength2.Unit.Unknown) {
				errors.Add(new FileLocation(item.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678545699), dimension.GetValue().ToString(), dimension.GetDimensionName())));
				return default(System.Nullable<TabSizeValue>);
			}
			length = CssLength2.Create(dimension.GetValue(), unit);
			return FinishParse(stream, errors, TabSizeValue.FromValue(length));
		}

		errors.Add(new FileLocation(item.GetTarget(), string.Format(StringTable.Lookup(678545581), item.GetPreservedToken().GetTokenType().ToString(), item.GetPreservedToken().ToString())));
		return default(System.Nullable<TabSizeValue>);
	}

	private static System.Nullable<TabSizeValue> FinishParse(CssTokenStream stream, RuleCollection errors, TabSizeValue value) {
		stream.ConsumeWhitespace();
		if (stream.IsAtEnd()) {
			return new System.Nullable<TabSizeValue>(value);
		}
		if (stream.PeekNext().GetValueType() == ComponentValueKind.PreservedToken && stream.PeekNext().GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken) {
			return new System.Nullable<TabSizeValue>(value);
		}
		errors.Add(new FileLocation(stream.PeekNext().GetTarget(), string.Format(StringTable.Lookup(678545425), value.GetValueText(), stream.PeekNext().GetValueType().ToString(), stream.PeekNext().ToString())));
		return default(System.Nullable<TabSizeValue>);
	}
}
