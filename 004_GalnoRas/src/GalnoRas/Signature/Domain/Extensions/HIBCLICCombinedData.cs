using Aspose.BarCode.ComplexBarcode;
using Aspose.BarCode.Generation;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// Represent set of paramters which are necessary for <see cref="F:GalnoRas.Signature.Domain.Enums.BarcodeType.HIBCLIC" /> barcode.
	/// </summary>
	[ComVisible(false)]
	public class HIBCLICCombinedData : ICloneable, IComplexBarcodeSource
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HIBCLICPrimaryData primaryData;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HIBCLICSecondaryAdditionalData secondaryAdditionalData;

		/// <summary>
		/// Initializes a new instance of the <see cref="HIBCLICCombinedData" /> class.
		/// </summary>
		/// <remarks> You should use this constructor and manually fill the required fields.</remarks>
		public HIBCLICCombinedData()
		{
			// Both parts are created here because Clone and GetComplexCodetext dereference them.
			// Setting either property to null makes those calls throw NullReferenceException.
			PrimaryData = new HIBCLICPrimaryData();
			SecondaryAdditionalData = new HIBCLICSecondaryAdditionalData();
		}

		/// <summary>
		/// Gets or sets primary data for barcode.
		/// </summary>
		public HIBCLICPrimaryData PrimaryData
		{
			get
			{
				return primaryData;
			}
			set
			{
				primaryData = value;
			}
		}

		/// <summary>
		/// Gets or sets secondary and additional data for barcode.
		/// </summary>
		public HIBCLICSecondaryAdditionalData SecondaryAdditionalData
		{
			get
			{
				return secondaryAdditionalData;
			}
			set
			{
				secondaryAdditionalData = value;
			}
		}

		/// <summary>
		/// Creates new object with copy of current object content.
		/// </summary>
		/// <returns>Copy of current object.</returns>
		public object Clone()
		{
			// The parts made by this constructor are replaced at once by clones of this object's
			// parts, so the copy shares no part objects.
			HIBCLICCombinedData copy = new HIBCLICCombinedData();
			copy.PrimaryData = (HIBCLICPrimaryData)PrimaryData.Clone();
			copy.SecondaryAdditionalData = (HIBCLICSecondaryAdditionalData)SecondaryAdditionalData.Clone();
			return copy;
		}

		IComplexCodetext IComplexBarcodeSource.GetComplexCodetext()
		{
			HIBCLICCombinedCodetext codetext = new HIBCLICCombinedCodetext();
			// Uses the same encode type as HIBCLICPrimaryData, so the combined and the
			// primary-only codetexts are generated as the same barcode type.
			codetext.BarcodeType = EncodeTypes.HIBCQRLIC;
			codetext.PrimaryData = PrimaryData.ToComplexPrimaryData();
			codetext.SecondaryAndAdditionalData = SecondaryAdditionalData.ToSecondaryAndAdditionalData();
			return codetext;
		}
	}
}
