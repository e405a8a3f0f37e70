/// <summary>
/// Reads a record from a tag-based reader: a top-level loop handles a nested details block, a child
/// block and three flags under high field numbers, and a second loop fills the name, alias, two
/// headers and a flag from the details block. Both loops stop when the reader yields field number 0
/// and skip any unknown field by its tag.
/// </summary>
internal sealed class StyleRecord3
{
	internal void ReadFrom(ByteReader2 reader)
	{
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.FieldNumber)
			{
			case 0:
				return;
			case 1:
				this.ReadDetails(reader);
				break;
			case 10000:
				this.Body = new ChildBlock();
				this.Body.Read(reader);
				break;
			case 10001:
				this.IsHidden = reader.ReadBool();
				break;
			case 10002:
				this.IsLocked = reader.ReadBool();
				break;
			case 10003:
				this.IsSelected = reader.ReadBool();
				break;
			default:
				reader.SkipField(token.Tag);
				break;
			}
		}
	}

	private void ReadDetails(ByteReader2 reader)
	{
		// The details block starts with a length prefix, which is consumed before its tags are
		// read.
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.FieldNumber)
			{
			case 0:
				return;
			case 1:
				this.Name = reader.ReadString();
				break;
			case 2:
				this.Alias = reader.ReadString();
				break;
			case 3:
				this.Primary = Header2.Read(reader);
				break;
			case 4:
				this.Flag = reader.ReadBool();
				break;
			case 5:
				this.Secondary = Header2.Read(reader);
				break;
			default:
				reader.SkipField(token.Tag);
				break;
			}
		}
	}

	internal Session Target;

	internal string Name;

	internal string Alias;

	internal Header2 Primary;

	internal bool Flag;

	internal Header2 Secondary;

	internal bool IsHidden;

	internal bool IsLocked;

	internal bool IsSelected;

	internal ChildBlock Body;
}
