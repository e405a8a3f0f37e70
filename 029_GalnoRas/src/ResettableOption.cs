/*
 * Both constructors set state to 1. The OptionKind constructor throws InvalidEnumArgumentException
 * for an undefined kind, such as an integer cast that matches no member.
 */
using System;
using System.ComponentModel;

internal sealed partial class ResettableOption : ElementBase, IResettable {
	public ResettableOption() {
		state = 1;
	}

	public ResettableOption(OptionKind kind) {
		state = 1;
		if (Enum.IsDefined(kind.GetType(), kind)) {
			optionKind = kind;
			return;
		}
		throw new InvalidEnumArgumentException(StringTable.Lookup(678465886), (int)kind, kind.GetType());
	}

	static ResettableOption() {
		names = new string[3] { StringTable.Lookup(678465886), StringTable.Lookup(678620159), StringTable.Lookup(678560329) };
	}
}
