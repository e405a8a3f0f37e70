/*
 * Pairs one HIBC PAS data type with its text value.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class HIBCPASRecord
	{
		private HIBCPASDataType dataType;

		private string data;

		public HIBCPASDataType DataType
		{
			get
			{
				return dataType;
			}
			set
			{
				dataType = value;
			}
		}

		public string Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		/// <summary>
		/// The defaults are an empty string and LabelerIdentificationCode, so Data is not null.
		/// </summary>
		public HIBCPASRecord()
		{
			Data = string.Empty;
			DataType = HIBCPASDataType.LabelerIdentificationCode;
		}

		/// <summary>
		/// Both values are stored as given, and a null data string is kept.
		/// </summary>
		public HIBCPASRecord(HIBCPASDataType dataType, string data)
		{
			Data = data;
			DataType = dataType;
		}
	}
}
