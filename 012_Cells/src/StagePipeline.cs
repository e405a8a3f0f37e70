using System.Collections.Generic;

/// <summary>
/// Collects header records and the sub data that belongs to each of them.
/// </summary>
internal sealed class StagePipeline
{
	private Session                      session;

	/// <summary>
	/// Collect clears this list at the start of each read, so a call builds sub data only for the
	/// headers it reads itself.
	/// </summary>
	private List<Header2> headers;

	internal StagePipeline(Session session)
	{
		this.session  = session;
		headers = new List<Header2>();
	}

	/// <summary>
	/// Reads the headers below the given header and builds the sub data of each of them.
	/// </summary>
	internal void Collect(CellRef2 source, Header2 header)
	{
		var          reader =
			session.agmh(header.amug, BorderFlags2.rpn, source, true);

		if (reader == null)
			return;
		headers.Clear();
		// Only a negative depth reads a length prefix, so starting at 1 reads records directly.
		CollectHeaders(reader, 1);
		var          document = session.agmg;
		// Sub data is read only after the full header list is collected, with a separate reader
		// per header.
		foreach (var item in headers)
			BuildSubData(document, item);
	}

	/// <summary>
	/// Reads header records until the end of the current block.
	/// </summary>
	private void CollectHeaders(ByteReader2 reader, int depth)
	{
		if (depth < 0)
			reader.ReadLengthPrefix();
		while (true)
		{
			var          token = reader.ReadTagWire();
			int kind = token.fieldNumber;
			// Kind 0 ends the block and kind 1 is a header. Any other kind is skipped using the wire type,
			// so unknown fields do not stop reading.
			if (kind == 0)
				return;
			if (kind == 1)
			{
				var          node =
					Header2.Read(reader);
				headers.Add(node);
				continue;
			}
			reader.SkipField(token.wireType);
		}
	}

	/// <summary>
	/// Reads the sub data of a header.
	/// </summary>
	private void BuildSubData(CellRef2 source, Header2 header)
	{
		var          reader =
			session.agmh(header.amug, BorderFlags2.rmx, source, true);

		if (reader == null)
			return;
		CollectSubData(reader, 1, header.amug);
	}

	/// <summary>
	/// Collects sub data strings and adds them to the session under the parent id.
	/// </summary>
	private void CollectSubData(ByteReader2 reader, int depth, int parentId)
	{
		if (depth < 0)
			reader.ReadLengthPrefix();
		while (true)
		{
			var          token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
				case 0:
					return;
				case 1:
					// Each string is added under the owning header's amug.
					session.aglu.Add(parentId, reader.ReadString());
					continue;
			}
			reader.SkipField(token.wireType);
		}
	}
}
