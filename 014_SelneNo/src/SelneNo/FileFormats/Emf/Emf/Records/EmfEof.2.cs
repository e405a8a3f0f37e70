/*
 * Control record holding an int array of palette entries and a SizeLast value. It can be made new
 * as EMR_EOF or built from an existing EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public sealed class EmfEof : EmfControlRecordType
    {
		private int[] paletteEntries;
		private int sizeLast;

		public EmfEof(EmfRecord record) : base(record)
		{
		}

		public EmfEof() : base(EmfRecordType.EMR_EOF)
		{
		}

		/// <summary>
		/// The array is stored and returned by reference, with no copy.
		/// </summary>
		public int[] PaletteArgb32Entries
		{
			get
			{
				return this.paletteEntries;
			}
			set
			{
				this.paletteEntries = value;
			}
		}

		public int SizeLast
		{
			get
			{
				return this.sizeLast;
			}
			set
			{
				this.sizeLast = value;
			}
		}
	}
}
