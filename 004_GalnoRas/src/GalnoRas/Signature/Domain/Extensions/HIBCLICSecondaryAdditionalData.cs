/*
 * Holds the secondary and additional data of a HIBC LIC barcode and turns it into the barcode
 * library's complex codetext. Clone copies every property into a new instance. GetComplexCodetext
 * calls ToSecondaryAndAdditionalData to build the data object, then wraps it in a codetext for the
 * HIBCQRLIC encode type. LinkCharacter is carried only by that wrapper and never by the data
 * object.
 */
using System;

namespace GalnoRas.Signature.Domain.Extensions
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class HIBCLICSecondaryAdditionalData : ICloneable, IComplexCodetextProvider
	{
		private HIBCLICDateFormat expiryDateFormat;

		private DateTime expiryDate;

		private string lotNumber;

		private string serialNumber;

		/// <summary>
		/// Starts at DateTime.MinValue rather than the type default and is passed to the library
		/// data as it stands.
		/// </summary>
		private DateTime dateOfManufacture = DateTime.MinValue;

		/// <summary>
		/// Starts at -1 rather than 0 and is passed to the library data unchanged.
		/// </summary>
		private int quantity = -1;

		/// <summary>
		/// Left at '\0' unless set, and GetComplexCodetext then sends 'L' in its place.
		/// </summary>
		private char linkCharacter;

		public HIBCLICDateFormat ExpiryDateFormat
		{
			get
			{
				return expiryDateFormat;
			}
			set
			{
				expiryDateFormat = value;
			}
		}

		public DateTime ExpiryDate
		{
			get
			{
				return expiryDate;
			}
			set
			{
				expiryDate = value;
			}
		}

		public string LotNumber
		{
			get
			{
				return lotNumber;
			}
			set
			{
				lotNumber = value;
			}
		}

		public string SerialNumber
		{
			get
			{
				return serialNumber;
			}
			set
			{
				serialNumber = value;
			}
		}

		public DateTime DateOfManufacture
		{
			get
			{
				return dateOfManufacture;
			}
			set
			{
				dateOfManufacture = value;
			}
		}

		public int Quantity
		{
			get
			{
				return quantity;
			}
			set
			{
				quantity = value;
			}
		}

		public char LinkCharacter
		{
			get
			{
				return linkCharacter;
			}
			set
			{
				linkCharacter = value;
			}
		}

		public HIBCLICSecondaryAdditionalData()
		{
		}

		/// <summary>
		/// The DateTime, enum and char values are copied, while string properties share the same
		/// references, which cannot change because .NET strings are immutable.
		/// </summary>
		public object Clone()
		{
			HIBCLICSecondaryAdditionalData hIBCLICSecondaryAdditionalData = new HIBCLICSecondaryAdditionalData();
			hIBCLICSecondaryAdditionalData.ExpiryDateFormat = ExpiryDateFormat;
			hIBCLICSecondaryAdditionalData.ExpiryDate = ExpiryDate;
			hIBCLICSecondaryAdditionalData.LotNumber = LotNumber;
			hIBCLICSecondaryAdditionalData.SerialNumber = SerialNumber;
			hIBCLICSecondaryAdditionalData.DateOfManufacture = DateOfManufacture;
			hIBCLICSecondaryAdditionalData.Quantity = Quantity;
			hIBCLICSecondaryAdditionalData.LinkCharacter = LinkCharacter;
			return hIBCLICSecondaryAdditionalData;
		}

		internal Aspose.BarCode.ComplexBarcode.SecondaryAndAdditionalData ToSecondaryAndAdditionalData()
		{
			Aspose.BarCode.ComplexBarcode.HIBCLICDateFormat result;
			// The format is mapped by member name, not by number, so a member in this enum maps to
			// the library member with the same name. If no name matches, TryParse returns false,
			// which is ignored, and result keeps the library enum's default value.
			Enum.TryParse<Aspose.BarCode.ComplexBarcode.HIBCLICDateFormat>(ExpiryDateFormat.ToString(), out result);
			return new Aspose.BarCode.ComplexBarcode.SecondaryAndAdditionalData
			{
				ExpiryDate = ExpiryDate,
				ExpiryDateFormat = result,
				Quantity = Quantity,
				LotNumber = LotNumber,
				SerialNumber = SerialNumber,
				DateOfManufacture = DateOfManufacture
			};
		}

		/// <summary>
		/// A LinkCharacter still at '\0' becomes 'L'. Any other character, such as '+', is sent as
		/// it is.
		/// </summary>
		Aspose.BarCode.ComplexBarcode.IComplexCodetext IComplexCodetextProvider.GetComplexCodetext()
		{
			return new Aspose.BarCode.ComplexBarcode.HIBCLICSecondaryAndAdditionalDataCodetext
			{
				BarcodeType = Aspose.BarCode.Generation.EncodeTypes.HIBCQRLIC,
				LinkCharacter = (LinkCharacter == '\0') ? 'L' : LinkCharacter,
				Data = ToSecondaryAndAdditionalData()
			};
		}
	}
}
