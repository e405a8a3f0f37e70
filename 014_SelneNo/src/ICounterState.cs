/// <summary>
/// Contract for a resettable counter with an adjustable current value, a total, a limit that can be
/// set or cleared, a position that can be set or rewound, and a text form.
/// </summary>
internal interface ICounterState
{
	void Reset();

	int Adjust(int value);

	int Current();

	int Total();

	void SetLimit(int value);

	void ClearLimit();

	void SetPosition(int value);

	void Rewind(int value);

	int Position();

	string GetText();
}
