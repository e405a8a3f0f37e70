using Aspose.Cells;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// Digital VBA signature extension - Represents VBA digital signature data.
	/// </summary>
	[ComVisible(false)]
	public partial class DigitalVBA : SignatureExtension
	{
		private string comments;
		private string password;
		private bool signOnlyVBAProject;
		private SignatureCertificateProvider certificateSource;
		/// <summary>
		/// Only macro-enabled workbook and template formats can be signed. Any other format makes
		/// CreateSignature return null.
		/// </summary>
		internal List<FileFormatType> vbaFileFormats = new List<FileFormatType>
		{
			FileFormatType.Xlsm,
			FileFormatType.Xltm
		};
		/// <summary>
		/// Initializes a new instance of the <see cref="DigitalVBA" /> class.
		/// </summary>
		/// <param name="certificateFilePath">Digital certificate file path.</param>
		/// <param name="password">Private key password used for encryption.</param>
		public DigitalVBA(string certificateFilePath, string password)
		{
			// The provider must be set before the path is assigned, because GetCertificateSource
			// returns this field.
			SetCertificateSource(new SignatureCertificateProvider());
			Password = password;
			GetCertificateSource().SetFilePath(certificateFilePath);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DigitalVBA" /> class.
		/// </summary>
		/// <param name="certificateStream">The certificate stream.</param>
		/// <param name="password">The password.</param>
		public DigitalVBA(Stream certificateStream, string password)
		{
			// The provider must be set before the stream is assigned, because GetCertificateSource
			// returns this field.
			SetCertificateSource(new SignatureCertificateProvider());
			Password = password;
			GetCertificateSource().SetContentStream(certificateStream);
		}

		/// <summary>
		/// Digital signature comments.
		/// </summary>
		public string Comments
		{
			get
			{
				return comments;
			}
			set
			{
				comments = value;
			}
		}

		/// <summary>
		/// Private key password.
		/// </summary>
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		/// <summary>
		/// Sign only VBA project
		/// </summary>
		public bool SignOnlyVBAProject
		{
			get
			{
				return signOnlyVBAProject;
			}
			set
			{
				signOnlyVBAProject = value;
			}
		}

		/// <summary>
		/// Digital certificate file path.
		/// </summary>
		public string CertificateFilePath
		{
			get
			{
				return GetCertificateSource().GetFilePath();
			}
		}

		/// <summary>
		/// The certificate stream.
		/// </summary>
		public Stream CertificateStream
		{
			get
			{
				return GetCertificateSource().GetContentStream();
			}
		}

		internal SignatureCertificateProvider GetCertificateSource()
		{
			return certificateSource;
		}

		private void SetCertificateSource(SignatureCertificateProvider value)
		{
			certificateSource = value;
		}

		/// <summary>
		/// Returns null, without throwing, when the workbook is null, is not Xlsm or Xltm, or has
		/// no VBA project. Callers must check for null before adding the signature.
		/// </summary>
		internal Aspose.Cells.DigitalSignatures.DigitalSignature CreateSignature(Workbook workbook)
		{
			if (!IsSupportedWorkbook(workbook))
			{
				return null;
			}
			SignatureSettings settings = new SignatureSettings();
			// The signing time is the local clock time at this call, not UTC.
			return new Aspose.Cells.DigitalSignatures.DigitalSignature(GetCertificateSource().GetCertificate(settings, Password, true), Comments, DateTime.Now);
		}

		/// <summary>
		/// All three checks must pass: a non-null workbook, a format in vbaFileFormats, and a VBA
		/// project. A macro-enabled workbook with no VBA project is rejected.
		/// </summary>
		private bool IsSupportedWorkbook(Workbook workbook)
		{
			WorkbookHolder holder = new WorkbookHolder();
			holder.Workbook = workbook;
			if (holder.Workbook != null)
			{
				if (vbaFileFormats.Any(holder.MatchesFileFormat))
				{
					return holder.Workbook.VbaProject != null;
				}
			}
			return false;
		}

		/// <summary>
		/// Runs the base initialization first, then resets the certificate source. The null check
		/// skips the reset when no provider is set.
		/// </summary>
		internal override void Initialize()
		{
			base.Initialize();
			if (GetCertificateSource() != null)
			{
				GetCertificateSource().ResetSource();
			}
		}

		private sealed partial class WorkbookHolder
		{
			public Workbook Workbook;
		}
	}
}
