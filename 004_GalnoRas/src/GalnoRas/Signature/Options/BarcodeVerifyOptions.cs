using System.Runtime.InteropServices;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	/// Contains settings to verify barcode signatures
	/// </summary>
	[ComVisible(false)]
	public class BarcodeVerifyOptions : TextVerifyOptions
	{

		private Domain.BarcodeType encodeType;

		/// <summary>
		/// Constructors leave EncodeType null unless one is given. A null type becomes Code128 when
		/// results are imported.
		/// </summary>
		public BarcodeVerifyOptions() : base(SignatureType.Barcode)
		{
			this.Text = string.Empty;
			this.EncodeType = null;
		}

		public BarcodeVerifyOptions(string text) : base(SignatureType.Barcode)
		{
			this.Text = text;
			this.EncodeType = null;
		}

		public BarcodeVerifyOptions(Domain.BarcodeType encodeType) : base(SignatureType.Barcode)
		{
			this.Text = string.Empty;
			this.EncodeType = encodeType;
		}

		public BarcodeVerifyOptions(string text, Domain.BarcodeType encodeType) : base(SignatureType.Barcode)
		{
			this.Text = text;
			this.EncodeType = encodeType;
		}

		/// <summary>
		/// Gets or sets barcode format to recognize
		/// </summary>
		/// <value>Barcode format to recognize</value>
		public Domain.BarcodeType EncodeType
		{
			get { return this.encodeType; }
			set { this.encodeType = value; }
		}

		internal override void Reset()
		{
			base.Reset();
			// A null or empty Text is reported under NOTEXT.
			if (string.IsNullOrEmpty(this.Text))
			{
				this.GetSettings().agdo("GALNORAS.SIGNATURE.BARCODE.VERIFICATION.NOTEXT");
			}
			// A type whose decode type is the same instance as DecodeType.None can't be
			// recognized, so it is reported. A null EncodeType skips this check.
			if (this.EncodeType != null && ReferenceEquals(this.EncodeType.GetDecodeType(), Aspose.BarCode.BarCodeRecognition.DecodeType.None))
			{
				this.GetSettings().agdo("GALNORAS.SIGNATURE.BARCODE.VERIFICATION.NOENCODING");
			}
		}

		/// <summary>
		/// Checks if signature bar meets the verification conditions and adds it to collection of verified signatures
		/// </summary>
		/// <param name="verificationResult">Verification result barcode</param>
		internal override void ImportSignature(SignatureSettings2 verificationResult)
		{
			// Null or invisible results are skipped and never added.
			if (verificationResult?.Visible()??false)
			{
				// The stored signature takes its text from these options, not from the recognized
				// barcode.
				var signature = new GalnoRas.Signature.Domain.BarcodeSignature(this.EncodeType ?? BarcodeTypes.Code128, this.Text);
				signature.SetPageNumber(verificationResult.Rotation());
				var target = (Domain.BaseSignature) signature;
				verificationResult.CopyBoundsTo(target);
				this.GetSignatures().Add(target);
			}
		}
	}
}
