/// <summary>
/// Holds an array of serializable blocks together with a length and visible, enabled and locked
/// flags, each of these with a getter and a setter.
/// </summary>
[StringValue]
internal interface IItemContainer {

	SerializableBlock[] GetItems();

	void SetItems(SerializableBlock[] value);

	int GetLength();

	void SetLength(int value);

	bool GetVisible();

	void SetVisible(bool value);

	bool GetEnabled();

	void SetEnabled(bool value);

	bool GetLocked();

	void SetLocked(bool value);
}
