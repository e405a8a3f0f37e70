namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class DwfWhipOptionFontOblique : DwfWhipObject
	{
		private int obliqueValue;

		public int Value
		{
			get
			{
				return this.obliqueValue;
			}

			private set
			{
				this.obliqueValue = value;
			}
		}

		internal override void ReadContent(WhipReader reader, IWhipDataReader dataReader)
		{
			base.ReadContent(reader, dataReader);
			// Binary tokens carry the slant as a two-byte variable integer; extended ASCII tokens
			// carry it as an id read directly.
			if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
			{
				byte[] data2 = dataReader.ReadBytes(2);
				this.Value = ByteConverter3.ReadVariableInt(data2, false);
			}
			else
			{
				this.Value = dataReader.ReadId();
				// The reader is passed the data reader after the id is taken, so it can continue
				// from that position.
				reader.WriteTo(dataReader);
			}

			// Set only after both branches finish, so a failed read leaves the object
			// unmaterialized.
			this.IsMaterialized = true;
		}
	}
}
