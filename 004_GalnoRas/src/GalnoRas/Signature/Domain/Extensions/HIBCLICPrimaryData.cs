using Aspose.BarCode.ComplexBarcode;
using Aspose.BarCode.Generation;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// Represent set of paramters which are necessary for <see cref="F:GalnoRas.Signature.Domain.Enums.BarcodeType.HIBCLIC" /> -type barcode
	/// </summary>
	[ComVisible(false)]
	public partial class HIBCLICPrimaryData : ICloneable, IComplexBarcodeSource
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string labelerIdentificationCode;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string productOrCatalogNumber;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int unitOfMeasureID;

		internal HIBCLICPrimaryData(PrimaryData primaryData)
		{
			// A null source gives null strings and a unit of measure ID of 0, rather than
			// throwing.
			LabelerIdentificationCode = primaryData?.LabelerIdentificationCode;
			ProductOrCatalogNumber = primaryData?.ProductOrCatalogNumber;
			UnitOfMeasureID = primaryData?.UnitOfMeasureID ?? 0;
		}

		/// <summary>
		/// Gets the labeler identification code.
		/// </summary>
		public string LabelerIdentificationCode
		{
			get
			{
				return labelerIdentificationCode;
			}
			set
			{
				labelerIdentificationCode = value;
			}
		}

		/// <summary>
		/// Gets the product or catalog number.
		/// </summary>
		public string ProductOrCatalogNumber
		{
			get
			{
				return productOrCatalogNumber;
			}
			set
			{
				productOrCatalogNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets the unit of measure ID.
		/// </summary>
		public int UnitOfMeasureID
		{
			get
			{
				return unitOfMeasureID;
			}
			set
			{
				unitOfMeasureID = value;
			}
		}

		/// <summary>
		/// Creates new object with copy of current object content.
		/// </summary>
		/// <returns>Copy of current object.</returns>
		public object Clone()
		{
			// All fields are strings or an int, so copying the values is enough to make the copy
			// independent.
			HIBCLICPrimaryData copy = new HIBCLICPrimaryData();
			copy.LabelerIdentificationCode = LabelerIdentificationCode;
			copy.ProductOrCatalogNumber = ProductOrCatalogNumber;
			copy.UnitOfMeasureID = UnitOfMeasureID;
			return copy;
		}

		/// <summary>
		/// Values are copied as they stand, with no validation. An invalid code fails only when the
		/// barcode library processes the codetext.
		/// </summary>
		internal PrimaryData ToComplexPrimaryData()
		{
			PrimaryData data = new PrimaryData();
			data.ProductOrCatalogNumber = ProductOrCatalogNumber;
			data.LabelerIdentificationCode = LabelerIdentificationCode;
			data.UnitOfMeasureID = UnitOfMeasureID;
			return data;
		}

		IComplexCodetext IComplexBarcodeSource.GetComplexCodetext()
		{
			HIBCLICPrimaryDataCodetext codetext = new HIBCLICPrimaryDataCodetext();
			// A primary-only codetext also uses HIBCQRLIC, matching the combined data.
			codetext.BarcodeType = EncodeTypes.HIBCQRLIC;
			codetext.Data = ToComplexPrimaryData();
			return codetext;
		}
	}
}
