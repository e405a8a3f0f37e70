using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	///     Represents digital certificate verify options.
	/// </summary>
	[ComVisible(false)]
	public class CertificateVerifyOptions : VerifyOptions
	{
		private string issuer;

		private string serialNumber;

		private string subject;

		private string thumbprint;

		private TextMatchType matchType;

		private bool expired;

		/// <summary>
		/// Chain validation is on by default. The field initializer runs before any constructor
		/// body.
		/// </summary>
		private bool performChainValidation = true;

		/// <summary>
		///     Initializes a new instance of the Options.CertificateVerifyOptions class.
		/// </summary>
		public CertificateVerifyOptions() : base(SignatureType.Digital)
		{
			// Issuer, SerialNumber, Subject and Thumbprint start null. Only MatchType gets an
			// explicit default.
			this.MatchType = TextMatchType.Exact;
		}

		public CertificateVerifyOptions(string subject) : this()
		{
			this.Subject = subject;
		}

		/// <summary>
		///     Gets or sets certificate issuer invariant name.
		/// </summary>
		/// <value>Certificate issuer invariant name.</value>
		public string Issuer
		{
			get { return this.issuer; }
			set { this.issuer = value; }
		}

		/// <summary>
		///     Gets or sets certificate serial number.
		/// </summary>
		/// <value>Certificate serial number.</value>
		public string SerialNumber
		{
			get { return this.serialNumber; }
			set { this.serialNumber = value; }
		}

		/// <summary>
		///     Gets or sets certificate subject invariant name.
		/// </summary>
		/// <value>Certificate subject invariant name.</value>
		public string Subject
		{
			get { return this.subject; }
			set { this.subject = value; }
		}

		/// <summary>
		///     Gets or sets certificate thumbprint.
		/// </summary>
		/// <value>Certificate thumbprint.</value>
		public string Thumbprint
		{
			get { return this.thumbprint; }
			set { this.thumbprint = value; }
		}

		/// <summary>
		///     Gets or sets text match type.
		/// </summary>
		/// <value>Text match type.</value>
		public TextMatchType MatchType
		{
			get { return this.matchType; }
			set { this.matchType = value; }
		}

		/// <summary>
		///     Gets value which indicates whether signature has expired or not.
		/// </summary>
		public bool Expired
		{
			// Callers can only read this value. It changes only through SetExpired.
			get { return this.expired; }
		}

		/// <summary>
		///     Indicates that certificate has expired. Internal method.
		/// </summary>
		/// <param name="value">Certificate expiration status.</param>
		internal void SetExpired(bool value)
		{
			this.expired = value;
		}

		/// <summary>
		///     Indicates if need to perform chain validation for certificate
		///     Only self-signed certificates can be checked if disabled
		/// </summary>
		public bool PerformChainValidation
		{
			get { return this.performChainValidation; }
			set { this.performChainValidation = value; }
		}

		/// <summary>
		/// Digital signatures have only first page of a document in the signed area
		/// </summary>
		internal override List<int> GetPageIndexes(int pagesCount)
		{
			// The list always holds the single one-based page 1, whatever pagesCount is. For
			// example, 10 pages and 0 pages both give [1].
			return new List<int> {1};
		}
	}
}
