/*
 * Base class for a document taken from an M-Files vault, opened and rendered by subclasses and
 * saved back as new file content. Initialize binds the vault, object version and file; subclasses
 * implement Open, SaveToFile and UpdateProperties and set the open flag. Stamps and a digital
 * signature are collected here and applied by postProcessPDF. Temp files are tracked in one list
 * and deleted on Close or on an error, and each caught error passes through handleException, which
 * records LastError and rethrows unless ThrowExceptions is off.
 */
using System;
using System.IO;
using MFilesAPI;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using MFiles.DocUtils;

namespace MFiles.DocUtils
{
	[ClassInterface(ClassInterfaceType.None)]
	
	public abstract class MFDocument
	{
		private Vault _vault = null;
		private ObjVer _objVer = null;
		private ObjectFile _file = null;
		private FileVer m_fileVerForDownload;

		private MFDownloadStream _download = null;
		
		/// <summary>
		/// Set by subclasses when opened; while true, Initialize refuses to run again.
		/// </summary>
		protected internal bool _open = false;
		private bool _throwExs = true;
		private string _err = "";

		private PdfCompliance _pdfCompliance;
		private DigitalSignature _digSig;
		
		private MFStamps m_stamps = new MFStamps();

		/// <summary>
		/// Temp files created for stamps or saving, deleted by Close and by handleException.
		/// </summary>
		private List<string> _tmpFiles = new List<string>();

		public MFDocument() {}
		
		public void Initialize(object vault, object objVer, object file)
		{ Initialize((MFilesAPI.Vault)vault, (MFilesAPI.ObjVer)objVer, (MFilesAPI.ObjectFile)file); }
		
		[ComVisible(false)]
		public void Initialize(Vault vault, ObjVer objVer, ObjectFile file)
		{ 
			if(_open)
				throw new InvalidOperationException("Cannot re-initialize a Document after opening.");
			// file is not checked, so FileVer, ID and Version also need a non-null file.
			if(vault == null || objVer == null)
				throw new ArgumentNullException("Arguments cannot be null.");
			
			_vault = vault;
			_objVer = objVer;
			_file = file;
		}
		public Vault Vault { get { return _vault; } }
		public ObjVer ObjVer { get { return _objVer; } }
		public ObjectFile File { get { return _file; } }
		
		public FileVer FileVer
		{ get { assertInitialized(); return _file.FileVer; } }
		public int ID
		{ get { assertInitialized(); return _file.ID; } }
		public int Version
		{ get { assertInitialized(); return _file.Version; } }
		
		/// <summary>
		/// Asked of the vault on each read, so it follows versions made since Initialize.
		/// </summary>
		public ObjVer LatestObjVer
		{ get { assertInitialized(); return _vault.ObjectOperations.GetLatestObjVer(ObjVer.ObjID, true, true); } }
		public FileVer LatestFileVer
		{ get { assertInitialized(); return _vault.ObjectFileOperations.GetLatestFileVersion(ID, true); } }
		
		public bool Initialized
		{ get { return (_vault != null); } }
		public bool IsOpen { get { return _open; } }

		public bool ThrowExceptions
		{
			get { return _throwExs; }
			set { _throwExs = value; }
		}		
		public string LastError
		{ get { return _err; } }
		
		public PdfCompliance PdfComplianceMode
		{
			get { return _pdfCompliance; }
			set { _pdfCompliance = value; }
		}
		
		protected internal Stream DownloadStream
		{
			get
			{
				// Created on first use from FileVerForDownload; OpenWithFallback sets it to null
				// so the next use downloads the version it picked.
				if (_download == null)
				{
					this._download =
						new MFBufferedDownloadStream(
							this._vault,
							this.FileVerForDownload
						);
				}

                return this._download;
			}
		}

		public DigitalSignature DigitalSignature
		{
			get
			{
				// Created on first read; postProcessPDF signs only when this exists and has a
				// Certificate.
				if (this._digSig == null)
				{
					this._digSig = new DigitalSignature();
				}

				return this._digSig;
			}
		}

		internal MFStamps Stamps
		{
			get { return this.m_stamps; }
		}

		internal FileVer FileVerForDownload
		{
			get
			{
				// The older version picked by OpenWithFallback, otherwise the file's own version.
				return this.m_fileVerForDownload ?? this.FileVer;
			}
		}

		/// <summary>
		/// Tries Open at most twice. On the first try an MFilesException with error code 181 is
		/// caught; any other error, or a second 181, propagates. The retry depends on LastError
		/// being non-empty after the first try, not on the caught code. If the file is at version
		/// 5, the download stream is dropped and version 4 is fetched next; at version 1 there is
		/// no older version and no retry. The result is that of the last Open call.
		/// </summary>
		public bool OpenWithFallback()
		{
			bool fallback = false;
			bool returnVal = false;

			do
			{
				uint errorCode = 0;

				try
				{
					returnVal = this.Open();
					errorCode = 0;
				}
				catch (MFilesException ex)
				{
					if (ex.ErrorCode != 181 || fallback)
						throw;

					errorCode = ex.ErrorCode;
				}

				FileVer previousFileVer = this.FileVer.Clone();

				// Do we need to do any fallback logic?
				if (!fallback && !String.IsNullOrEmpty(this._err))
				{
					if (this._download != null)
						this._download.Dispose();
					this._download = null;

					previousFileVer.Version = this.FileVer.Version - 1;
					if (previousFileVer.Version > 0)
					{
						this._err = "";
						fallback = true;
					}
					else
						fallback = false;
				}
				else
					fallback = false;

				if (fallback)
				{
					this.m_fileVerForDownload = previousFileVer;
				}
			}
			while (fallback);

			return returnVal;
		}

		public void UpdateProperties(object properties)
		{
			try
			{ this.UpdateProperties((MFilesAPI.PropertyValues)properties); }
			catch (Exception e) { handleException(e); }
		}
		
		public abstract bool Open();
		
		[ComVisible(false)]
		public abstract void UpdateProperties(PropertyValues properties);
		
		public abstract bool SaveToFile(string path);

        public void AddStamp(
			string text,
			float x, float y,
			float rotation,
			string fontName,
			int fontSize,
			string fontColor
		)
        {
			// Passes null pages and onBackground true; AddStampEx then adds empty anchor strings.
			this.AddStampEx(
				text,
				x, y,
				rotation,
				fontName,
				fontSize,
				fontColor,
				null,
				true
			);
        }

        public void AddStampEx(
			string text,
			float x, float y,
			float rotation,
			string fontName,
			int fontSize,
			string fontColor,
			string pages,
			bool onBackground
		)
		{
			this.AddStampWithAnchors(
				text,
				"",
				x,
				"",
				y,
				rotation,
				fontName,
				fontSize,
				fontColor,
				pages,
				onBackground
			);
		}

		public void AddStampWithAnchors(
			string text,
			string horizontalAnchor, float x,
			string verticalAnchor, float y,
			float rotation,
			string fontName,
			int fontSize,
			string fontColor,
			string pages,
			bool onBackground
		)
        {
			try
			{
				// Errors go to handleException, so with ThrowExceptions off the call returns
				// normally and only LastError records the error.
				m_stamps.AddStampEx(
					text,
					horizontalAnchor, x,
					verticalAnchor, y,
					rotation,
					fontName,
					fontSize,
					fontColor,
					pages,
					onBackground,
                    100
				);
			}
			catch (Exception ex)
			{ handleException(ex); }
		}

        public void AddPageNumberWithAnchors(
			string format,
			string horizontalAnchor, float x,
			string verticalAnchor, float y,
			float rotation,
			string fontName,
			int fontSize,
			string fontColor,
			string pages,
			bool onBackground
		)
        {
			try
			{
				m_stamps.AddPageNumber(
					format,
					horizontalAnchor, x,
					verticalAnchor, y,
					rotation,
					fontName,
					fontSize,
					fontColor,
					pages,
					onBackground,
					100
				);
			}
			catch (Exception ex)
			{ handleException(ex); }
		}

		public void AddImageStamp(
			string imgPath,
			float x, float y,
			float rotation
		)
		{
			this.AddImageStampEx(
				imgPath,
				x, y,
				rotation,
				null,
				true
			);
		}

        public void AddImageStampEx(
			string imgPath,
			float x, float y,
			float rotation,
			string pages,
			bool onBackground
		)
        {
			this.AddImageStampWithAnchors(
				imgPath,
				"",
				x,
				"",
				y,
				rotation,
				pages,
				onBackground
			);
        }

        public void AddImageStampWithAnchors(
			string imgPath,
			string horizontalAnchor, float x,
			string verticalAnchor, float y,
			float rotation,
			string pages,
			bool onBackground
		)
        {
			try
			{
				// The stamp refers to a copy rather than imgPath, and the copy is deleted on Close
				// or after any error passed to handleException.
				string tmpPath = copyToTmpFile(imgPath);
				m_stamps.AddImageStampEx(
					tmpPath,
					horizontalAnchor, x,
					verticalAnchor, y,
					rotation,
					pages,
					onBackground,
                    100
				);
			}
			catch (Exception e)
			{ handleException(e); }
		}
		
		public virtual bool Save()
		{
			try
			{
				// Uploads the content in the file's current format; SaveAs also renames the
				// extension.
				return save(File.Extension);
			}
			catch (Exception e)
			{ handleException(e); return false; }
		}
		
		public virtual bool SaveAs(string formatExt)
		{
			try
			{
				// The rename happens only after a successful upload, so a failed save leaves the
				// extension unchanged.
				if (!save(formatExt))
					return false;
					
				if (!changeExtension(formatExt))
					return false;
				
				return true;
			}
			catch (Exception e)
			{ handleException(e); return false; }
		}
		
		public virtual void Close()
		{
			try
			{
				if (this.DownloadStream != null)
                    this.DownloadStream.Close();

				// Delete the temps
				foreach (string tmpFile in this._tmpFiles)
					System.IO.File.Delete(tmpFile);

				// Clearing the flag lets Initialize be called again.
				this._open = false;
			}
			catch (Exception e)
			{ handleException(e); }
		}
		
		[ComVisible(false)]
		protected internal virtual void assertInitialized()
		{
			if (!Initialized)
				throw new InvalidOperationException("The document has not been initialized.");
		}
		
		[ComVisible(false)]
		protected internal virtual void handleException(Exception e)
		{
			
			// delete resources created
			for (int i = 0; i < _tmpFiles.Count; i++)
			{
				// Each failed delete is ignored so the rest are still tried and the original error
				// is kept.
				try
				{ System.IO.File.Delete(_tmpFiles[i]); } catch { }
			}
			_tmpFiles.Clear();
			
			// Recorded before any throw, so LastError is set either way. When throwing, COM errors
			// become MFilesException and others a plain Exception, each wrapping the original;
			// with ThrowExceptions off the caller carries on and usually returns false.
			_err = e.Message + "\n\n" + e.StackTrace;
			if(_throwExs)
				if(e is System.Runtime.InteropServices.COMException)
					throw new MFilesException("MFDocUtils Document Exception", e as System.Runtime.InteropServices.COMException);
				else
					throw new Exception("MFDocUtils Document Exception", e);
		}
		
		[ComVisible(false)]
		protected internal virtual bool save(string extension)
		{
			try
			{
				// A new GUID name with the given extension, for example "pdf" gives "<guid>.pdf";
				// it is tracked before writing so a failure still gets it deleted.
				string tmpPath = Path.Combine(
					Path.GetTempPath(),
					Guid.NewGuid().ToString() + "." + extension
				);
				_tmpFiles.Add(tmpPath);
				
				this.SaveToFile(tmpPath);

				// Uploads against the file version that is latest at this moment, read from the
				// vault rather than the one given to Initialize.
				Vault.ObjectFileOperations.UploadFile(
					ID,
					LatestFileVer.Version,
					tmpPath
				);

				System.IO.File.Delete(tmpPath);
				_tmpFiles.Remove(tmpPath);

				return true;
			}
			catch (Exception e)
			{ handleException(e); }
			
			return false;
		}

		[ComVisible(false)]
		protected internal bool changeExtension(string ext)
		{
			try
			{
				Vault.ObjectFileOperations.RenameFile(
					LatestObjVer,
					LatestFileVer,
					File.Title,
					ext,
					true
				);
				return true;
			}
			catch (Exception e)
			{ handleException(e); return false; }
		}
				
		[ComVisible(false)]
		protected internal bool postProcessPDF(
			Stream pdfInStream,
			string outputPath
		)
		{
			// Creates or overwrites outputPath and closes it once the PDF is written.
			using (FileStream fileStream = System.IO.File.Create(outputPath))
			{
				postProcessPDF(pdfInStream, fileStream);
			}

			return true;
		}

		[ComVisible(false)]
		protected internal bool postProcessPDF(
			Stream pdfInStream,
			Stream pdfOutStream
		)
		{
			// Stamps are applied before the signature or the copy below.
			if (this.m_stamps.HasStamps)
			{
				this.m_stamps.ApplyToPdf(pdfInStream);
			}

			if (_digSig != null && !string.IsNullOrEmpty(_digSig.Certificate))
			{
				using (FileStream certStream = new FileStream(_digSig.Certificate, FileMode.Open, FileAccess.Read))
				{
					// The certificate file is read with the password kept in DigitalSignature, and
					// the signing time is local.
					var pkcs7 = new DraneZo.Forms.PKCS7(certStream, _digSig.Password);
					pkcs7.Reason = _digSig.Reason;
					pkcs7.Location = _digSig.Location;
					pkcs7.Date = DateTime.Now;

					var signature = new DraneZo.Facades.PdfFileSignature();
					signature.BindPdf(pdfInStream);
                    signature.Sign(
                        1,
                        false,
                        new System.Drawing.Rectangle(),
                        pkcs7
                    );
                    signature.Save(pdfOutStream);
                }
			}
			else
			{
				// Without a signature the output is a plain copy of the input from its start,
				// which is why the input is rewound first.
				pdfInStream.Seek(0, System.IO.SeekOrigin.Begin);
				pdfInStream.CopyTo(pdfOutStream);
			}

			return true;
		}

		protected internal string saveToTmpFile(Stream stream)
		{
			// Save the stream to a temporary file
			string outputPath = Path.GetTempFileName();
			using (var outputStream = System.IO.File.Open(outputPath, FileMode.Create))
			{
				// Copies one byte at a time from the stream's current position to its end, so the
				// caller must position the stream first.
				for (int next = stream.ReadByte(); next != -1; next = stream.ReadByte())
				{
					outputStream.WriteByte((byte)next);
				}
			}
			// Tracked so Close or handleException deletes it.
			_tmpFiles.Add(outputPath);
			return outputPath;
		}
		
		private string copyToTmpFile(string filePath)
		{
			// The copy keeps the extension, by which the stamp tells an image.
			string outputPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + Path.GetExtension(filePath));
			System.IO.File.Copy(filePath, outputPath, true);
			_tmpFiles.Add(outputPath);
			return outputPath;
		}
	}
}
