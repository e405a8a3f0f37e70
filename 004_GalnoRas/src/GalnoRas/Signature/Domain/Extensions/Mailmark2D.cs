/*
 * Holds the fields of a two-dimensional Mailmark barcode and converts them into the library's
 * Mailmark2DCodetext. The constructor fixes the version at "1" and the customer content encoding
 * at C40. VersionID has no public setter, so only the constructor and Clone write it. Clone copies
 * every value into a new instance. GetComplexCodetext copies the strings and integers directly,
 * but converts the two enum values by member name into the library's enums before building the
 * codetext.
 */
using System;

namespace GalnoRas.Signature.Domain.Extensions
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Mailmark2D : ICloneable, IComplexCodetextProvider
	{
		private string upuCountryID;

		private string informationTypeID;

		/// <summary>
		/// Only the constructor and Clone assign this field.
		/// </summary>
		private string versionID;

		private string classvar;

		private int supplyChainID;

		private int itemID;

		private string destinationPostCodeAndDPS;

		private string rtsFlag;

		private string returnToSenderPostCode;

		private string customerContent;

		/// <summary>
		/// Starts as C40 through the constructor. GetComplexCodetext converts it to the library
		/// enum by name.
		/// </summary>
		private DataMatrixEncodeMode customerContentEncodeMode;

		/// <summary>
		/// Stays at the enum's default value unless it is set. It is converted by name, like the
		/// encode mode.
		/// </summary>
		private Mailmark2DType dataMatrixType;

		public string UPUCountryID
		{
			get
			{
				return upuCountryID;
			}
			set
			{
				upuCountryID = value;
			}
		}

		public string InformationTypeID
		{
			get
			{
				return informationTypeID;
			}
			set
			{
				informationTypeID = value;
			}
		}

		/// <summary>
		/// Read-only from outside, so every instance carries the constructor's "1" unless Clone
		/// copies some other stored value.
		/// </summary>
		public string VersionID => versionID;

		public string Class
		{
			get
			{
				return classvar;
			}
			set
			{
				classvar = value;
			}
		}

		public int SupplyChainID
		{
			get
			{
				return supplyChainID;
			}
			set
			{
				supplyChainID = value;
			}
		}

		public int ItemID
		{
			get
			{
				return itemID;
			}
			set
			{
				itemID = value;
			}
		}

		public string DestinationPostCodeAndDPS
		{
			get
			{
				return destinationPostCodeAndDPS;
			}
			set
			{
				destinationPostCodeAndDPS = value;
			}
		}

		public string RTSFlag
		{
			get
			{
				return rtsFlag;
			}
			set
			{
				rtsFlag = value;
			}
		}

		public string ReturnToSenderPostCode
		{
			get
			{
				return returnToSenderPostCode;
			}
			set
			{
				returnToSenderPostCode = value;
			}
		}

		public string CustomerContent
		{
			get
			{
				return customerContent;
			}
			set
			{
				customerContent = value;
			}
		}

		public DataMatrixEncodeMode CustomerContentEncodeMode
		{
			get
			{
				return customerContentEncodeMode;
			}
			set
			{
				customerContentEncodeMode = value;
			}
		}

		public Mailmark2DType DataMatrixType
		{
			get
			{
				return dataMatrixType;
			}
			set
			{
				dataMatrixType = value;
			}
		}

		public Mailmark2D()
		{
			versionID = "1";
			CustomerContentEncodeMode = DataMatrixEncodeMode.C40;
		}

		/// <summary>
		/// Each property is copied into an instance that already ran the constructor, so the copied
		/// values overwrite its defaults.
		/// </summary>
		public object Clone()
		{
			Mailmark2D mailmark2D = new Mailmark2D();
			mailmark2D.UPUCountryID = UPUCountryID;
			mailmark2D.InformationTypeID = InformationTypeID;
			// This goes through the field because VersionID has no setter.
			mailmark2D.versionID = VersionID;
			mailmark2D.Class = Class;
			mailmark2D.SupplyChainID = SupplyChainID;
			mailmark2D.ItemID = ItemID;
			mailmark2D.DestinationPostCodeAndDPS = DestinationPostCodeAndDPS;
			mailmark2D.RTSFlag = RTSFlag;
			mailmark2D.ReturnToSenderPostCode = ReturnToSenderPostCode;
			mailmark2D.CustomerContent = CustomerContent;
			mailmark2D.CustomerContentEncodeMode = CustomerContentEncodeMode;
			mailmark2D.DataMatrixType = DataMatrixType;
			return mailmark2D;
		}

		Aspose.BarCode.ComplexBarcode.IComplexCodetext IComplexCodetextProvider.GetComplexCodetext()
		{
			Aspose.BarCode.Generation.DataMatrixEncodeMode result;
			// A name missing from the library enum makes TryParse return false. That result is
			// ignored, and the value becomes the library default.
			Enum.TryParse<Aspose.BarCode.Generation.DataMatrixEncodeMode>(CustomerContentEncodeMode.ToString(), out result);
			Aspose.BarCode.ComplexBarcode.Mailmark2DType result2;
			// The same name-based mapping is used here, with the same fallback to the library
			// default when no name matches.
			Enum.TryParse<Aspose.BarCode.ComplexBarcode.Mailmark2DType>(DataMatrixType.ToString(), out result2);
			return new Aspose.BarCode.ComplexBarcode.Mailmark2DCodetext
			{
				UPUCountryID = UPUCountryID,
				InformationTypeID = InformationTypeID,
				VersionID = VersionID,
				Class = Class,
				SupplyChainID = SupplyChainID,
				ItemID = ItemID,
				DestinationPostCodeAndDPS = DestinationPostCodeAndDPS,
				RTSFlag = RTSFlag,
				ReturnToSenderPostCode = ReturnToSenderPostCode,
				CustomerContent = CustomerContent,
				CustomerContentEncodeMode = result,
				DataMatrixType = result2
			};
		}
	}
}
