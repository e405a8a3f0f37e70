internal sealed partial class ReaderState
{
	internal Coordinates state;

	internal void Deserialize(PointReader reader)
	{
		reader.becy();
		// Loops until a record with avko equal to zero; any unrecognised avko value has its avkn
		// handed to becc.
		while (true)
		{
			IntStorage eventInfo = reader.becd();
			switch (eventInfo.avko)
			{
			case 0:
				return;
			case 1:
				// A repeated avko of 1 replaces the earlier Coordinates.
				state = new Coordinates();
				state.bfjz(reader);
				break;
			default:
				reader.becc(eventInfo.avkn);
				break;
			}
		}
	}

	internal sealed partial class Coordinates
	{
		internal double left;

		internal double top;

		internal double right;

		internal double bottom;
	}
}
