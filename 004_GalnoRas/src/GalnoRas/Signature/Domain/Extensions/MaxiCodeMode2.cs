/*
 * Represents MaxiCode mode 2 data: a postal code, country code, service category and a second
 * message. It converts to and from the library's MaxiCodeCodetextMode2. Only the text of the
 * second message is kept. GetComplexCodetext always rebuilds it as a standard second message, so a
 * library message of another kind becomes a standard one holding the text from its GetMessage.
 */
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Domain.Extensions
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MaxiCodeMode2 : IComplexCodetextProvider
	{
		private string postalCode;

		private int countryCode;

		private int serviceCategory;

		private MaxiCodeSecondMessage secondMessage;

		public string PostalCode
		{
			get
			{
				return postalCode;
			}
			set
			{
				postalCode = value;
			}
		}

		public int CountryCode
		{
			get
			{
				return countryCode;
			}
			set
			{
				countryCode = value;
			}
		}

		public int ServiceCategory
		{
			get
			{
				return serviceCategory;
			}
			set
			{
				serviceCategory = value;
			}
		}

		public MaxiCodeSecondMessage SecondMessage
		{
			get
			{
				return secondMessage;
			}
			set
			{
				secondMessage = value;
			}
		}

		/// <summary>
		/// The second message is reduced to its text through GetMessage. A null SecondMessage in
		/// complexData throws here.
		/// </summary>
		internal MaxiCodeMode2(Aspose.BarCode.ComplexBarcode.MaxiCodeCodetextMode2 complexData)
		{
			PostalCode = complexData.PostalCode;
			CountryCode = complexData.CountryCode;
			ServiceCategory = complexData.ServiceCategory;
			SecondMessage = new MaxiCodeSecondMessage
			{
				Message = complexData.SecondMessage.GetMessage()
			};
		}

		/// <summary>
		/// If SecondMessage is null, reading its Message throws a NullReferenceException.
		/// </summary>
		Aspose.BarCode.ComplexBarcode.IComplexCodetext IComplexCodetextProvider.GetComplexCodetext()
		{
			return new Aspose.BarCode.ComplexBarcode.MaxiCodeCodetextMode2
			{
				PostalCode = PostalCode,
				CountryCode = CountryCode,
				ServiceCategory = ServiceCategory,
				SecondMessage = new Aspose.BarCode.ComplexBarcode.MaxiCodeStandartSecondMessage
				{
					Message = SecondMessage.Message
				}
			};
		}
	}
}
