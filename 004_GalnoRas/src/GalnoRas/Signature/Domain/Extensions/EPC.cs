using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// SEPA/EPC extension - Represents EPC signature data.
	/// https://www.european-payments-council.eu/document-library/guidance-documents/quick-response-code-guidelines-enable-data-capture-initiation
	/// </summary>
	[ComVisible(false)]
	public sealed class EPC
	{
		private string name;
		private string bic;
		private string iban;
		private double amount;
		private string code;
		private string reference;
		private string remittance;
		private string information;
		private string version;
		private string charset;
		private string identification;
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Keys are property
		/// names matched case-sensitively.
		/// </summary>
		private static Dictionary<string, int> maxLengths;
		/// <summary>
		/// Initializes a new instance of the <see cref="EPC" /> class.
		/// </summary>
		public EPC()
		{
			// Version, charset and identification have only internal setters, so every new
			// instance starts with the serializer defaults.
			this.SetVersion(EpcDataSerializer.DefaultVersion);
			SetCharset(EpcDataSerializer.DefaultCharset);
			SetIdentification(EpcDataSerializer.DefaultIdentification);
		}

		static EPC()
		{
			// The dictionary must exist before the Add calls below. Add throws on a duplicate key,
			// so each field may appear only once.
			SetMaxLengths(new Dictionary<string, int>());
			new EPC();
			// Limits are in characters. Fields with no entry, such as Version, Charset and
			// Identification, are never truncated.
			GetMaxLengths().Add("Name", 70);
			GetMaxLengths().Add("BIC", 11);
			GetMaxLengths().Add("IBAN", 34);
			GetMaxLengths().Add("Code", 4);
			GetMaxLengths().Add("Reference", 35);
			GetMaxLengths().Add("Remittance", 140);
			GetMaxLengths().Add("Information", 70);
		}

		/// <summary>
		/// Beneficiary name
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Beneficiary bank BIC
		/// </summary>
		public string BIC
		{
			get
			{
				return bic;
			}
			set
			{
				bic = value;
			}
		}

		/// <summary>
		/// Beneficiary account number
		/// </summary>
		public string IBAN
		{
			get
			{
				return iban;
			}
			set
			{
				iban = value;
			}
		}

		/// <summary>
		/// Amount to be paid
		/// </summary>
		/// <value>Amount value.</value>
		public double Amount
		{
			get
			{
				return amount;
			}
			set
			{
				amount = value;
			}
		}

		/// <summary>
		/// Payment code
		/// </summary>
		/// <value>Payment code.</value>
		public string Code
		{
			get
			{
				return code;
			}
			set
			{
				code = value;
			}
		}

		/// <summary>
		/// Structured content of the payment
		/// </summary>
		/// <value>Payment reference.</value>
		public string Reference
		{
			get
			{
				return reference;
			}
			set
			{
				reference = value;
			}
		}

		/// <summary>
		/// Unstructured remittance information.
		/// </summary>
		public string Remittance
		{
			get
			{
				return remittance;
			}
			set
			{
				remittance = value;
			}
		}

		/// <summary>
		/// Beneficiary to originator information.
		/// </summary>
		public string Information
		{
			get
			{
				return information;
			}
			set
			{
				information = value;
			}
		}

		/// <summary>
		/// Gets format version.
		/// </summary>
		public string Version
		{
			get
			{
				return version;
			}
		}

		internal void SetVersion(string value)
		{
			version = value;
		}

		/// <summary>
		/// Gets character set.
		/// </summary>
		public string Charset
		{
			get
			{
				return charset;
			}
		}

		internal void SetCharset(string value)
		{
			charset = value;
		}

		/// <summary>
		/// Gets or sets a value that identifies each payment scheme.
		/// </summary>
		public string Identification
		{
			get
			{
				return identification;
			}
		}

		internal void SetIdentification(string value)
		{
			identification = value;
		}

		/// <summary>
		/// Checks if the objects are equal. 
		/// </summary>
		/// <param name="obj">The other object to compare with.</param>
		/// <returns>Returns result of comparison.</returns>
		public override bool Equals(object obj)
		{
			EPC other = obj as EPC;

			// Amount is compared with exact double equality, so 10.1 and 10.100000001 are not
			// equal.
			return other != null
				&& Version == other.Version
				&& Charset == other.Charset
				&& Identification == other.Identification
				&& Name == other.Name
				&& BIC == other.BIC
				&& IBAN == other.IBAN
				&& Amount == other.Amount
				&& Code == other.Code
				&& Reference == other.Reference
				&& Remittance == other.Remittance
				&& Information == other.Information;
		}

		public override int GetHashCode()
		{
			// Hashes on IBAN alone. Objects that Equals treats as equal share an IBAN, so their
			// hashes agree. A null IBAN gives 0.
			return IBAN?.GetHashCode() ?? 0;
		}

		internal static Dictionary<string, int> GetMaxLengths()
		{
			return maxLengths;
		}

		internal static void SetMaxLengths(Dictionary<string, int> value)
		{
			maxLengths = value;
		}

		/// <summary>
		/// Null or empty values and unknown field names are returned unchanged. For example, a
		/// 40-character Reference is cut to its first 35 characters.
		/// </summary>
		internal static string TruncateToLimit(string fieldName, string fieldValue)
		{
			string result = fieldValue;
			if (!string.IsNullOrEmpty(fieldValue))
			{
				if (GetMaxLengths().ContainsKey(fieldName))
				{
					int maxLength = GetMaxLengths()[fieldName];
					result = ((result.Length > maxLength) ? result.Substring(0, maxLength) : result);
				}
			}
			return result;
		}
	}
}
