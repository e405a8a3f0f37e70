/// <summary>
/// Holds a count and a label for one XML element. Read assigns whichever of two attributes it
/// meets, by local name, and ignores the rest. Write emits the element with both values as
/// attributes. Reset restores a table string label and a count of 32.
/// </summary>
internal sealed class LayoutOptions5 {
	int count;
	string label;

	public LayoutOptions5() {
	}

	internal void Read(XmlReaderWrapper reader) {
		while (reader.HasAttributes()) {
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076293815)) {
				count = reader.ValueInt();
			} else if (name == StringTable2.Lookup(-2076293991)) {
				label = reader.GetValue();
			}
		}
	}

	internal void Write(ElementWriter3 writer) {
		writer.WriteStartElement(StringTable2.Lookup(-2076293959));
		writer.WriteAttribute(StringTable2.Lookup(-2076293923), label);
		writer.WriteAttributeInt(StringTable2.Lookup(-2076293725), count);
		writer.WriteEndElement();
	}

	internal void Reset() {
		label = StringTable2.Lookup(-2076897840);
		count = 32;
	}

	internal int GetCount() {
		return count;
	}

	internal string GetLabel() {
		return label;
	}
}
