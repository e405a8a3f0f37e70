/// <summary>
/// Names seven change choices numbered 0 to 6; None (0) is the default value.
/// </summary>
internal enum ChangeKind
{
	None,
	Normal,
	AddBefore,
	ChangeBefore,
	DeleteBefore,
	ChangeAfter,
	DeleteAndChange
}
