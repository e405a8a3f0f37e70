using System;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using static iwantedue.OutlookStorage;

namespace MsgReader
{
	/// <summary>
	/// Reads one saved message at a time. Each LoadFile call resets the per-message fields, so one
	/// instance can be reused for many files. Temp files from every load pile up in mcolTempFiles
	/// until ClearTempFiles runs.
	/// </summary>
	public class MsgReader
	{

		// variables
		private string mstrSubject;
		private string mstrBody;
		private string mstrRTFBody;
		private string mstrHTMLBody;
		private string[] mstrRecipientTypes;
		private string[] mstrRecipientNames;
		private string[] mstrRecipientEmails;
		private bool mblnAllowWordHTML;
		private string mstrFileName;
		private string mstrTempGuid;
		private string[] mstrAttachments;
		private string[] mstrAttachmentContentIDs;
		private string mstrTempLocation;
		private string mstrHTMLTempLocation;
		private string mstrFrom;
		private string mstrFromAddress;
		private string msSent;
		private bool mblnIncludeMSGHeader;
		private bool mblnNoLDAP;

		/// <summary>
		/// Holds the full paths of every temp file written by ProcessAttachments and SetHTMLBody,
		/// so ClearTempFiles can delete them later.
		/// </summary>
		private Collection mcolTempFiles;

		//Public Methods

		public void LoadFile(string sFileName)
		{

			// local variables
			Stream oStream = null;
			Message oMsg = null;
			long lCount;
			dtSearch.Engine.FileConverter oFC;
			Recipient oRecip;
			long i;
			int lFileStart;
			bool blnError = false;
			string sEmail;
			string sTempFile = null;

			// set defaults
			mstrSubject = "";
			mstrBody = "";
			mstrRTFBody = "";
			mstrHTMLBody = "";
			mstrFileName = "";
			mstrFrom = "";
			msSent = "";

			// get filestart
			lFileStart = Strings.InStrRev(sFileName, "\\", -1, CompareMethod.Binary);

			// get filename from path
			if (lFileStart > 0)
			{
				mstrFileName = Strings.Right(sFileName, sFileName.Length - lFileStart);
			}
			else
			{
				mstrFileName = sFileName;
			}

			// clear recipients
			mstrRecipientTypes = null;
			mstrRecipientNames = null;
			mstrRecipientEmails = null;
			mstrAttachments = null;
			mstrAttachmentContentIDs = null;

			// try and get data
			try
			{

				// open outlook file
				oStream = File.OpenRead(sFileName);

				// load file into outlook storage
				oMsg = new Message(oStream);

				// close file
				oStream.Dispose();

			}
			catch (Exception ex)
			{

				// ok
				if (oStream != null) { try { oStream.Dispose(); } catch { } oStream = null; }
				if (oMsg != null) { try { oMsg.Dispose(); } catch { } oMsg = null; }

				// error
				blnError = true;

			}

			// check for error
			if (blnError)
			{

				// reset
				blnError = false;

				// try and get data
				try
				{

					// create temp location
					sTempFile = Path.GetTempFileName();

					// copy file to blank work area
					File.Copy(sFileName, sTempFile, overwrite: true);

					// open outlook file
					oStream = File.OpenRead(sTempFile);

					// load file into outlook storage
					oMsg = new Message(oStream);

					// close file
					oStream.Dispose();

					// set file to normal (allows code to delete file anywhere on system)
					try
					{
						// The temp copy keeps the source file's attributes. A read-only copy would
						// make File.Delete throw, which would send a message that did load into
						// the error path.
						File.SetAttributes(sTempFile, FileAttributes.Normal);
					}
					catch (Exception ex)
					{
						// ok
					}

					// delete file
					File.Delete(sTempFile);

				}
				catch (Exception ex)
				{

					// ok
					if (oStream != null) { try { oStream.Dispose(); } catch { } oStream = null; }
					if (oMsg != null) { try { oMsg.Dispose(); } catch { } oMsg = null; }
					if (sTempFile != null) { try { File.SetAttributes(sTempFile, FileAttributes.Normal); File.Delete(sTempFile); } catch { } }

					// error
					blnError = true;

				}

			}

			// check for error
			if (!blnError)
			{

				// get values
				try
				{

				mstrSubject = RemoveChr0(oMsg.Subject);

				mstrBody = RemoveChr0(oMsg.BodyText);

				// Cleared first, so a failing BodyRTF read followed by a failing conversion still
				// leaves an empty string rather than the previous message's RTF.
				mstrRTFBody = "";

				try
				{
					mstrRTFBody = RemoveChr0(oMsg.BodyRTF);
				}
				catch (Exception ex)
				{

					// ok
					oFC = null;

					// try to create rtf
					try
					{
						// When the message has no readable RTF, the plain-text body is converted
						// to RTF instead. Any failure here leaves RTFBody empty and does not stop
						// the load.
						oFC = new dtSearch.Engine.FileConverter();
						oFC.InputText = mstrBody;
						oFC.OutputFormat = dtSearch.Engine.OutputFormats.itRTF;
						oFC.OutputToString = true;
						oFC.Execute();
						mstrRTFBody = oFC.OutputString;
					}
					catch (Exception ex2)
					{
						// error
						mstrRTFBody = "";
					}
					if (oFC != null) { try { oFC.Dispose(); } catch { } }
					oFC = null;

				}

				mstrHTMLBody = RemoveChr0(oMsg.BodyHTML);

				mstrFrom = RemoveChr0(oMsg.From);

				// mstrFromAddress is not reset with the other fields. A value set by
				// OverrideFromAddress before LoadFile survives, and the lookup below runs only
				// when it is still empty. In NoLDAP mode it is always replaced.
				if (string.IsNullOrEmpty(mstrFromAddress))
				{
					mstrFromAddress = "";
				}

				if (mblnNoLDAP)
				{
					mstrFromAddress = RemoveChr0(oMsg.FromAddressNOLDAP);
				}
				else if (string.Compare(mstrFromAddress, "") == 0)
				{
					// At most two reads of FromAddress, 200 ms apart. A result without "@" is
					// still kept after the last try. DoEvents keeps the Windows Forms message loop
					// running during the pause.
					lCount = 2;
					while (lCount > 0L)
					{
						mstrFromAddress = RemoveChr0(oMsg.FromAddress);

						// check for bad data
						if (mstrFromAddress.Contains("@"))
						{
							break;
						}

						// pause and try again
						lCount -= 1L;
						System.Threading.Thread.Sleep(200);
						System.Windows.Forms.Application.DoEvents();
					}
				}

				msSent = oMsg.ReceivedOrSentTime.ToString();

				// set if empty
				if (string.IsNullOrEmpty(mstrHTMLBody))
				{
					mstrHTMLBody = "";
				}

				// check to make sure is HTML
				if (mstrHTMLBody.IndexOf("<html", StringComparison.OrdinalIgnoreCase) == -1)
				{
					mstrHTMLBody = "";
				}

				// check for word html
				if (!mblnAllowWordHTML && mstrHTMLBody.IndexOf("urn:schemas-microsoft-com:office:word", StringComparison.OrdinalIgnoreCase) > -1)
				{
					mstrHTMLBody = "";
				}

				// get recipients
				mstrRecipientTypes = new string[oMsg.Recipients.Count - 1 + 1];
				mstrRecipientNames = new string[oMsg.Recipients.Count - 1 + 1];
				mstrRecipientEmails = new string[oMsg.Recipients.Count - 1 + 1];

				// setup attachments
				mstrAttachments = new string[oMsg.Attachments.Count - 1 + 1];
				mstrAttachmentContentIDs = new string[oMsg.Attachments.Count - 1 + 1];

				// process attachments
				ProcessAttachments(oMsg);

				for (i = 0L; i <= oMsg.Recipients.Count - 1; i++)
				{

					oRecip = oMsg.Recipients[Convert.ToInt32(i)];

					// set recipient types
					switch (oRecip.Type)
					{
						case iwantedue.OutlookStorage.RecipientType.To:
							{
								mstrRecipientTypes[Convert.ToInt32(i)] = "To";
								break;
							}

						case iwantedue.OutlookStorage.RecipientType.CC:
							{
								mstrRecipientTypes[Convert.ToInt32(i)] = "CC";
								break;
							}

						// Any recipient type other than To or CC is reported as "BCC".
						default:
							{
								mstrRecipientTypes[Convert.ToInt32(i)] = "BCC";
								break;
							}
					}

					// set display name
					mstrRecipientNames[Convert.ToInt32(i)] = RemoveChr0(oRecip.DisplayName);

					// set email
					if (mblnNoLDAP)
					{
						sEmail = "";
						try
						{
							sEmail = RemoveChr0(oRecip.EmailNOLDAP);
						}
						catch (Exception ex    )
						{
							// A failed EmailNOLDAP read shows a message box and leaves the address
							// empty. The remaining recipients are still processed.
							Interaction.MsgBox(ex.ToString() + ": " + ex.Message);
						}
					}
					else
					{
						sEmail = RemoveChr0(oRecip.Email);
					}

					// check for blank
					if (string.IsNullOrEmpty(sEmail))
					{
						mstrRecipientEmails[Convert.ToInt32(i)] = "";
					}
					else
					{
						mstrRecipientEmails[Convert.ToInt32(i)] = sEmail;
					}

				}

				// do this last since it relies on existance of attcahments
				SetHTMLBody(oMsg);

				}
				finally
				{
					// dispose of outlook message file
					oMsg.Dispose();
				}

			}
			else
			{

				// blank values
				mstrSubject = "";
				mstrBody = "";
				mstrRTFBody = "";
				mstrHTMLBody = "";
				mstrFrom = "";
				mstrFromAddress = "";
				// On a failed load, SentOn reports the current time instead of an empty value. The
				// recipient and attachment arrays stay null.
				msSent = DateTime.Now.ToString();

			}

		}


		// properties

		public string TempGuid
		{
			get
			{
				return mstrTempGuid;
			}
			// Assign before LoadFile. The value decides the subfolder of the temp path used for
			// attachments and for the generated RTF, text and HTML files, and it creates that
			// folder if needed.
			set
			{

				// local variables
				string sLoc = "";

				// try and process
				try
				{

					// use passed value
					sLoc = "Set mstrTempGuid";
					mstrTempGuid = value;

					// make sure directory exists
					sLoc = "Check Temp Path";
					if (!Directory.Exists(Path.GetTempPath() + "\\" + mstrTempGuid))
					{
						sLoc = "Create Temp Path";
						Directory.CreateDirectory(Path.GetTempPath() + "\\" + mstrTempGuid);
					}

					// setup
					sLoc = "set location";
					mstrTempLocation = Path.GetTempPath();
					if (!string.IsNullOrEmpty(mstrTempLocation)
											&&
										string.Compare(mstrTempLocation.Substring(mstrTempLocation.Length - 1), "\\") != 0)
					{
						mstrTempLocation = mstrTempLocation + @"\";
					}

					if (!string.IsNullOrEmpty(mstrTempGuid))
					{
						// An empty GUID leaves mstrTempLocation as the bare temp folder, so files
						// go straight into the temp path.
						mstrTempLocation = mstrTempLocation + mstrTempGuid + @"\";
					}

					// setup for HTML tag
					sLoc = "check location";
					if (string.Compare(Strings.Mid(mstrTempLocation, 2, 1), ":") == 0)
					{

						// local
						sLoc = "local location";
						mstrHTMLTempLocation = "file://" + Strings.Replace(mstrTempLocation, @"\", "/", 1, -1, CompareMethod.Binary);

					}
					else
					{

						// UNC
						sLoc = "UNC Path";
						mstrHTMLTempLocation = "file:///" + Strings.Replace(mstrTempLocation, @"\", "/", 1, -1, CompareMethod.Binary);

					}

				}
				catch (Exception ex)
				{
					// Errors are shown to the user, not thrown. sLoc names the step that failed,
					// and any fields set before that step keep their values.
					Interaction.MsgBox(sLoc + " - " + ex.ToString() + ": " + ex.Message);
				}

			}
		}

		public string SentOn
		{
			get
			{
				// return
				if (string.IsNullOrEmpty(msSent))
				{
					return "";
				}
				else
				{
					return msSent;
				}
			}
		}

		public bool AllowWordHTML
		{
			get
			{
				return mblnAllowWordHTML;
			}
			set
			{
				mblnAllowWordHTML = value;
			}
		}

		public bool IncludeHeader
		{
			get
			{
				return mblnIncludeMSGHeader;
			}
			set
			{
				mblnIncludeMSGHeader = value;
			}
		}

		public string Subject
		{
			get
			{
				// return
				if (string.IsNullOrEmpty(mstrSubject))
				{
					return "";
				}
				else
				{
					return mstrSubject;
				}
			}
		}

		public string Body
		{
			get
			{
				// return
				if (string.IsNullOrEmpty(mstrBody))
				{
					return "";
				}
				else
				{
					return mstrBody;
				}
			}
		}

		public string RTFBody
		{
			get
			{
				// return
				if (string.IsNullOrEmpty(mstrRTFBody))
				{
					return "";
				}
				else
				{
					return mstrRTFBody;
				}
			}
		}

		public string HTMLBody
		{
			get
			{
				// return
				if (string.IsNullOrEmpty(mstrHTMLBody))
				{
					return "";
				}
				else
				{
					return mstrHTMLBody;
				}
			}
		}

		/// <summary>
		/// Reads the array filled by a successful LoadFile. After a failed load the array is null.
		/// </summary>
		public long AttachmentCount
		{
			get
			{
				// return
				return mstrAttachments.Length;
			}
		}

		/// <summary>
		/// Returns the stored name, prefix plus cleaned file name, without the folder. An index out
		/// of range returns "".
		/// </summary>
		public string AttachmentFile(long lItem)
		{

			// check for out of bounds
			if (lItem < 0L)
			{
				return "";
			}
			else if (lItem < mstrAttachments.Length)
			{
				if (string.IsNullOrEmpty(mstrAttachments[Convert.ToInt32(lItem)]))
				{
					return "";
				}
				else
				{
					return mstrAttachments[Convert.ToInt32(lItem)];
				}
			}
			else
			{
				return "";
			}

		}

		/// <summary>
		/// Counts from mstrRecipientEmails, which has the same length as the type and name arrays.
		/// </summary>
		public long RecipientCount
		{
			get
			{
				// return
				return mstrRecipientEmails.Length;
			}
		}

		public string RecipientType(long lItem)
		{

			// check for out of bounds
			if (lItem < 0L)
			{
				return "";
			}
			else if (lItem < mstrRecipientTypes.Length)
			{
				if (string.IsNullOrEmpty(mstrRecipientTypes[Convert.ToInt32(lItem)]))
				{
					return "";
				}
				else
				{
					return mstrRecipientTypes[Convert.ToInt32(lItem)];
				}
			}
			else
			{
				return "";
			}

		}

		public string RecipientName(long lItem)
		{

			// check for out of bounds
			if (lItem < 0L)
			{
				return "";
			}
			else if (lItem < mstrRecipientNames.Length)
			{
				if (string.IsNullOrEmpty(mstrRecipientNames[Convert.ToInt32(lItem)]))
				{
					return "";
				}
				else
				{
					return mstrRecipientNames[Convert.ToInt32(lItem)];
				}
			}
			else
			{
				return "";
			}

		}

		public string RecipientEmail(long lItem)
		{
			// check for out of bounds
			if (lItem < 0L)
			{
				return "";
			}
			else if (lItem < mstrRecipientEmails.Length)
			{
				if (string.IsNullOrEmpty(mstrRecipientEmails[Convert.ToInt32(lItem)]))
				{
					return "";
				}
				else
				{
					return mstrRecipientEmails[Convert.ToInt32(lItem)];
				}
			}
			else
			{
				return "";
			}
		}

		public string Sender()
		{
			return mstrFrom;
		}

		public string SenderAddress()
		{
			return mstrFromAddress;
		}

		//Private Methods

		private void ProcessAttachments(Message oMsg)
		{

			// local variables
			Attachment oAttach = null;
			string sTempFile;
			string sPathGuid = "";
			FileStream fsOutput;
			int i;
			string sFile;
			string sExtension;

			// set empty
			for (i = 0; i <= oMsg.Attachments.Count - 1; i++)
			{

				// try and save attachment
				try
				{
					sPathGuid = (mstrTempLocation ?? Path.GetTempPath()) + Path.GetRandomFileName();

					// get attachment
					oAttach = oMsg.Attachments[i];

					// set destination file
					// idea needs to be a filename so foe example PDF and other viewers see this as readable
					// adding a random prefix to prevent file conflicts
					// add a random subfolder for that guid

					// get the filename
					sFile = "";
					try
					{
						sFile = oAttach.Filename;
					}
					catch (Exception ex)
					{
						// ok
					}

					// get the extension
					if (sFile.LastIndexOf(".") > -1)
					{
						sExtension = sFile.Substring(sFile.LastIndexOf(".") + 1);
					}
					else
					{
						sExtension = "";
					}
					// Extensions longer than five characters are dropped. They are used only for
					// the fallback name when the full path is too long.
					if (sExtension.Length > 5)
					{
						sExtension = "";
					}

					// is there a GUID
					if (string.IsNullOrEmpty(mstrTempGuid))
					{

						// setup file with appended random number
						sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + "\\").Length), 6);

						// build the destination file
						sPathGuid = Path.GetTempPath();

						// add slash
						if (string.Compare(Strings.Right(sPathGuid, 1), @"\") != 0)
						{
							sPathGuid = sPathGuid + @"\";
						}

						// check for really long file paths
						// MS-DOS file path max length of 248 characters

						// test full path to build
						sFile = sPathGuid + sTempFile + "_" + MakeFilePathSafe(oAttach.Filename);

						// A full path of 248 characters or more switches to "prefix_longfilename"
						// plus the extension, so the file can still be created.
						if (sFile.Length < 248)
						{

							// use file path with  with random file name appended
							sPathGuid = sFile;

						}
						else
						{

							// use random part and extension only
							sPathGuid = sPathGuid + sTempFile + "_longfilename";
							if (String.Compare(sExtension, "") != 0)
							{
								sPathGuid = sPathGuid + "." + sExtension;
							}

						}

					}
					else
					{

						// setup file with appended random number
						sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + @"\" + mstrTempGuid + @"\" ).Length), 6);

						// build the destination file
						sPathGuid = Path.GetTempPath();

						// add slash
						if (String.Compare(Strings.Right(sPathGuid, 1), @"\") != 0)
						{
							sPathGuid = sPathGuid + @"\";
						}

						// add guid
						sPathGuid = sPathGuid + mstrTempGuid + @"\";

						// check for really long file paths
						// MS-DOS file path max length of 248 characters

						// test full path to build
						sFile = sPathGuid + sTempFile + "_" + MakeFilePathSafe(oAttach.Filename);

						if (sFile.Length < 248)
						{

							// use file path with  with random file name appended
							sPathGuid = sFile;

						}
						else
						{

							// use random part and extension only
							sPathGuid = sPathGuid + sTempFile + "_longfilename";
							if (String.Compare(sExtension, "") != 0)
							{
								sPathGuid = sPathGuid + "." + sExtension;
							}

						}

					}

					// is there an error in the TempFile
					if (sPathGuid.IndexOf('\0') >= 0)
					{
						sPathGuid = sPathGuid.Substring(0, sPathGuid.IndexOf('\0'));
					}

					// open file
					fsOutput = File.Open(sPathGuid, FileMode.Create, FileAccess.Write);
					try
					{
						// stream attachment to temp
						if (oAttach.Data != null)
						{
							fsOutput.Write(oAttach.Data, 0, oAttach.Data.Length);
						}
					}
					finally
					{
						// close file
						fsOutput.Close();
						fsOutput.Dispose();
					}

					// store file
					mstrAttachments[i] = Path.GetFileName(sPathGuid);

					// store contet id
					mstrAttachmentContentIDs[i] = oAttach.ContentId;

					// add to collection for cleanup
					mcolTempFiles.Add(sPathGuid, null, null, null);

				}
				catch (Exception ex)
				{
					// On failure, a .txt placeholder is written next to the intended path so the
					// entry is not left empty. This path is not added to mcolTempFiles.
					sPathGuid = sPathGuid + ".txt";

					mstrAttachments[i] = Path.GetFileName(sPathGuid);

					// store contet id
					mstrAttachmentContentIDs[i] = oAttach.ContentId;

					// echo something to the attachment so as to avoid Outlook trying to open an empty file
					File.WriteAllText(sPathGuid, "Attachment could not be processed");

				}

			}

		}

		/// <summary>
		/// Rewrites image references in mstrHTMLBody to point at the saved attachment files.
		/// "cid:&lt;ContentId&gt;" is replaced everywhere, and "cid:&lt;Filename&gt;@..." is
		/// replaced up to the next double quote.
		/// </summary>
		private void SetHTMLImages(Message oMsg)
		{

			// local variables
			long i;
			Attachment oAttach;
			long lPos;
			long lEnd;

			for (i = 0L; i <= oMsg.Attachments.Count - 1; i++)
			{

				// get attachment
				oAttach = oMsg.Attachments[Convert.ToInt32(i)];

				// replace contentID with address on hard drive
				if (!(oAttach.ContentId == null) && Strings.Trim(oAttach.ContentId) != "")
				{
					mstrHTMLBody = Strings.Replace(mstrHTMLBody, "cid:" + oAttach.ContentId, mstrHTMLTempLocation + mstrAttachments[Convert.ToInt32(i)], 1, -1, CompareMethod.Binary);
				}

				// look for file name in html body
				// using system="<!- field: FileName -->"
				lPos = Strings.InStr(mstrHTMLBody, "cid:" + oAttach.Filename + "@", CompareMethod.Text);

				// update html to new location
				while (lPos > 0L)
				{

					// look for end of filename
					lEnd = Strings.InStr(Convert.ToInt32(lPos), mstrHTMLBody, "\"", CompareMethod.Text);

					// check for found
					if (lEnd > 0L)
					{

						// replace cid with file
						mstrHTMLBody = Strings.Left(mstrHTMLBody, Convert.ToInt32((lPos - 1L))) + mstrHTMLTempLocation + mstrAttachments[Convert.ToInt32(i)] + Strings.Right(mstrHTMLBody, Convert.ToInt32((Strings.Len(mstrHTMLBody) - lEnd + 1L)));

						// update for new text
						// has to come from beginning since length of html body changes
						lPos = Strings.InStr(Convert.ToInt32(lPos), mstrHTMLBody, "cid:" + oAttach.Filename + "@", CompareMethod.Text);

					}
					else
					{

						// not found
						lPos = 0L;

					}

				}

			}

		}

		/// <summary>
		/// Runs only when there is no usable HTML body. It converts the RTF body, or failing that
		/// the plain text, to HTML through a temp file. It then links images, strips a signature
		/// table, can add the header, and saves an .html file.
		/// </summary>
		private void SetHTMLBody(Message oMsg)
		{

			// local variables
			dtSearch.Engine.FileConverter oFC;
			System.Text.StringBuilder sbData;
			StreamWriter fsOutput;
			string sTempFile;
			string sPathGuid;

			object vPosition;
			object vDelimiter;

			if (string.Compare(mstrHTMLBody, "") == 0)
			{

				// create file converter
				oFC = new dtSearch.Engine.FileConverter();

				// convert REFT file to HML
				if (string.Compare(mstrRTFBody, "") != 0)
				{

					// create string builder
					sbData = new System.Text.StringBuilder(mstrRTFBody);

					// create temp file
					if (string.IsNullOrEmpty(mstrTempGuid))
					{

						sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + @"\").Length), 6);

						sPathGuid = Path.GetTempPath();
						try
						{
							if (String.Compare(sPathGuid.Substring(sPathGuid.Length - 1), @"\") != 0)
							{
								sPathGuid = sPathGuid + @"\";
							}
						}
						catch (Exception ex)
						{
							// ok
						}

						sPathGuid = sPathGuid + sTempFile + "_" + mstrFileName + ".rtf";
					}
					else
					{

						sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + @"\" + mstrTempGuid + @"\").Length), 6);

						sPathGuid = Path.GetTempPath();
						try
						{
							if (String.Compare(sPathGuid.Substring(sPathGuid.Length - 1), @"\") != 0)
							{
								sPathGuid = sPathGuid + @"\";
							}
						}
						catch (Exception ex)
						{
							// ok
						}

						sPathGuid = sPathGuid + mstrTempGuid + @"\" + sTempFile + "_" + mstrFileName + ".rtf";
					}

					// open file
					fsOutput = new StreamWriter(sPathGuid);

					// save data
					fsOutput.Write(sbData.ToString());

					// close output file
					fsOutput.Dispose();
					sbData = null;

					// add to collection for cleanup
					mcolTempFiles.Add(sPathGuid, null, null, null);

					// set up converter
					oFC.InputFile = sPathGuid;

				}
				else if (string.Compare(mstrBody, "") != 0)
				{

					// create string builder
					sbData = new System.Text.StringBuilder(mstrBody);

					// create temp file
					if (string.IsNullOrEmpty(mstrTempGuid))
					{

						sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + @"\").Length), 6);

						sPathGuid = Path.GetTempPath();
						try
						{
							if (String.Compare(sPathGuid.Substring(sPathGuid.Length - 1), @"\") != 0)
							{
								sPathGuid = sPathGuid + @"\";
							}
						}
						catch (Exception ex)
						{
							// ok
						}

						sPathGuid = sPathGuid + sTempFile + "_" + mstrFileName + ".txt";
					}
					else
					{

						sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + @"\" + mstrTempGuid + @"\").Length), 6);

						sPathGuid = Path.GetTempPath();
						try
						{
							if (String.Compare(sPathGuid.Substring(sPathGuid.Length - 1), @"\") != 0)
							{
								sPathGuid = sPathGuid + @"\";
							}
						}
						catch (Exception ex)
						{
							//ok
						}

						sPathGuid = sPathGuid + mstrTempGuid + @"\" + sTempFile + "_" + mstrFileName + ".txt";
					}

					// open file
					fsOutput = new StreamWriter(sPathGuid);

					// save data
					fsOutput.Write(sbData.ToString());

					// close output file
					fsOutput.Dispose();
					sbData = null;

					// add to collection for cleanup
					mcolTempFiles.Add(sPathGuid, null, null, null);

					// set up converter
					oFC.InputFile = sPathGuid;

				}

				// set options
				oFC.OutputFormat = dtSearch.Engine.OutputFormats.itHTML;
				oFC.OutputToString = true;

				// create the new mstrHTMLBody
				oFC.Execute();

				// store
				mstrHTMLBody = oFC.OutputString;

				// dispose of converter
				oFC.Dispose();
				oFC = null;

				// create temp file
				if (string.IsNullOrEmpty(mstrTempGuid))
				{

					sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + @"\").Length), 6);

					sPathGuid = Path.GetTempPath() + @"\" + sTempFile + "_" + mstrFileName + ".html";
				}
				else
				{

					sTempFile = Strings.Right(Conversions.ToString(1000001 + Directory.GetFiles(Path.GetTempPath() + @"\" + mstrTempGuid + @"\").Length), 6);
					sPathGuid = Path.GetTempPath() + @"\" + mstrTempGuid + @"\" + sTempFile + "_" + mstrFileName + ".html";
				}

				// set cid replacements with mstrHTMLTempLocation
				SetHTMLImages(oMsg);

				// look for email signature image in html body
				// note: field name is location, i.e.: '<!-- field: image001.gif@01D10E10.2A70EC10 -->'
				vPosition = Strings.InStr(mstrHTMLBody, "<!-- field: Filename -->", CompareMethod.Text);

				// find error
				if (Conversions.ToDouble(vPosition) > 0d)
				{

					// look for the style that begins the email signature
					// we need to look backwards from the image file loction to find the start of the <table>/email signature
					// we need to avoid the case where the image file is the FIRST character of the email signature
					vPosition = Strings.InStrRev(mstrHTMLBody, "<table ", Conversions.ToInteger(vPosition), CompareMethod.Text);

					// find error
					if (Conversions.ToDouble(vPosition) > 0d)
					{

						// look for the end of the <table> style
						// this needs to come from the start of the <table> or else an existing </table> signature may get selected first
						vDelimiter = Strings.InStr(Conversions.ToInteger(vPosition), mstrHTMLBody, "</table>", CompareMethod.Text);

						// find error
						if (Conversions.ToDouble(vDelimiter) > 0d)
						{

							// replace string (beware beginning and end lengths, substr'ing the whole thing may not be possible)
							mstrHTMLBody = Strings.Left(mstrHTMLBody, Conversions.ToInteger(Math.Round(Conversions.ToDouble(vPosition) - 1d))) + Strings.Right(mstrHTMLBody, Conversions.ToInteger(Math.Round(Strings.Len(mstrHTMLBody) - Conversions.ToDouble(vDelimiter) - 7d)));

						}
					}
				}

				// set HTML header
				if (mblnIncludeMSGHeader)
				{
					// Runs before the temp location is stripped below, but the header text itself
					// holds no paths.
					SetHTMLHeader(oMsg);
				}

				// replace wayward text
				sbData = new System.Text.StringBuilder(Strings.Replace(mstrHTMLBody, mstrHTMLTempLocation, "", 1, -1, CompareMethod.Binary));

				// save HTML file
				fsOutput = new StreamWriter(sPathGuid);

				// save data
				fsOutput.Write(sbData.ToString());

				// close output file
				fsOutput.Dispose();
				sbData = null;

				// add to collection for cleanup
				mcolTempFiles.Add(sPathGuid, null, null, null);

			}

		}

		// Constructors and Destructors

		public MsgReader()
		{

			// create temp file collection
			mcolTempFiles = new Collection();

		}

		/// <summary>
		/// Inserts a field table right after the first "&lt;BODY ...&gt;" tag. If no body tag or
		/// closing "&gt;" is found, the HTML is left unchanged.
		/// </summary>
		private void SetHTMLHeader(Message oMsg)
		{

			// local variables
			int i;
			int lPos;

			// check for missing html body
			if (string.Compare(mstrHTMLBody, "") != 0)
			{

				// create header text
				string sField = "<!-- [[ Fields-->";
				sField += "\r\n";
				sField += "\r\n" + "<TABLE border=1 cellspacing=0 cellpadding=2 bgcolor=\"#ffffcc\" bordercolor=\"#eeeecc\" style=\"{margin-top: 2.53mm; margin-bottom: 2.53mm; }\">";
				sField += "\r\n" + "    <TR>";
				sField += "\r\n" + "        <TD align=\"right\" valign=\"top\" width=\"20%\"><span style=\"font-size: 8pt; font-family: Tahoma; font-weight: bold; \">Sender: </span></TD>";
				sField += "\r\n" + "        <TD><!-- field: Sender --><span style=\"font-size: 8pt; font-family: Tahoma; \">" + ConvertPlaintextToHTML(mstrFrom) + "<!-- field: --></span></TD>";
				sField += "\r\n" + "    </TR>";
				sField += "\r\n";
				sField += "\r\n" + "    <TR>";
				sField += "\r\n" + "        <TD align=\"right\" valign=\"top\" width=\"20%\"><span style=\"font-size: 8pt; font-family: Tahoma; font-weight: bold; \">Subject: </span></TD>";
				sField += "\r\n" + "        <TD><!-- field: Subject --><span style=\"font-size: 8pt; font-family: Tahoma; \">" + ConvertPlaintextToHTML(mstrSubject) + "<!-- field: --></span></TD>";
				sField += "\r\n" + "    </TR>";
				sField += "\r\n";
				sField += "\r\n" + "    <TR>";
				sField += "\r\n" + "        <TD align=\"right\" valign=\"top\" width=\"20%\"><span style=\"font-size: 8pt; font-family: Tahoma; font-weight: bold; \">Recipient: </span></TD>";
				sField += "\r\n" + "        <TD><!-- field: Recipient --><span style=\"font-size: 8pt; font-family: Tahoma; \">";
				// Recipient names are joined with "<br>", with no break after the last one. An
				// empty recipient array leaves the cell empty.
				for (i = 0; i <= mstrRecipientNames.Length - 1; i++)
				{
					sField = sField + ConvertPlaintextToHTML(mstrRecipientNames[i]);
					if (i < mstrRecipientNames.Length - 1)
					{
						// add line break
						sField = sField + "<br>";
					}
				}
				sField = sField + "\r\n" + "        </TD>";
				sField = sField + "\r\n" + "    </TR>";
				sField = sField + "\r\n";
				sField = sField + "\r\n" + "    <TR>";
				sField = sField + "\r\n" + "        <TD align=\"right\" valign=\"top\" width=\"20%\"><span style=\"font-size: 8pt; font-family: Tahoma; font-weight: bold; \">Sent Date: </span></TD>";
				sField = sField + "\r\n" + "        <TD><!-- field: Sent Date --><span style=\"font-size: 8pt; font-family: Tahoma; \">" + ConvertPlaintextToHTML(msSent) + "<!-- field: --></span></TD>";
				sField = sField + "\r\n" + "    </TR>";
				sField = sField + "\r\n";
				sField = sField + "\r\n" + "    <TR>";
				sField = sField + "\r\n" + "        <TD align=\"right\" valign=\"top\" width=\"20%\"><span style=\"font-size: 8pt; font-family: Tahoma; font-weight: bold; \">Type: </span></TD>";
				sField = sField + "\r\n" + "        <TD><!-- field: Type --><span style=\"font-size: 8pt; font-family: Tahoma; \">" + ConvertPlaintextToHTML("IPM.Note") + "<!-- field: --></span></TD>";
				sField = sField + "\r\n" + "    </TR>";
				sField += "\r\n";
				sField += "\r\n" + "</TABLE>";
				sField += "\r\n";
				sField += "\r\n" + "<!-- ]] Fields-->";

				// add after <BODY as that puts it in a position to place inside the HTML element
				lPos = mstrHTMLBody.IndexOf("<BODY", System.StringComparison.CurrentCultureIgnoreCase);
				if (lPos >= 0)
				{
					lPos = mstrHTMLBody.IndexOf(">", lPos);
					if (lPos >= 0)
					{
						mstrHTMLBody = mstrHTMLBody.Insert(lPos + 1, sField);
					}
				}
			}
		}

		/// <summary>
		/// Keeps ASCII letters, digits, space, CR and LF. Every other character becomes a numeric
		/// entity from Strings.Asc, so "&amp;" becomes "&amp;#38;". Line breaks then become
		/// "&lt;br&gt;".
		/// </summary>
		private string ConvertPlaintextToHTML(string strOrg)
		{

			// local variables
			long lLength;
			long i;
			string sOne;
			string strWork;

			// setup
			lLength = Strings.Len(strOrg);
			strWork = "";

			// parse through original string
			for (i = 1L; i <= lLength; i++)
			{

				// get one character
				sOne = Strings.Mid(strOrg, Convert.ToInt32(i), 1);

				// space
				if (string.CompareOrdinal(sOne, " ") == 0)
				{
					strWork = strWork + sOne;

					// carriage return
				}
				else if (string.CompareOrdinal(sOne, "\n") == 0)
				{
					strWork = strWork + sOne;

					// line feed
				}
				else if (string.CompareOrdinal(sOne, "\r") == 0)
				{
					strWork = strWork + sOne;

					// a-z
				}
				else if (string.CompareOrdinal(sOne, "a") >= 0 && string.CompareOrdinal(sOne, "z") <= 0)
				{
					strWork = strWork + sOne;

					// A-Z
				}
				else if (string.CompareOrdinal(sOne, "A") >= 0 && string.CompareOrdinal(sOne, "Z") <= 0)
				{
					strWork = strWork + sOne;

					// 0-1
				}
				else if (string.CompareOrdinal(sOne, "0") >= 0 && string.CompareOrdinal(sOne, "9") <= 0)
				{
					strWork = strWork + sOne;

					// html specific equivalent
				}
				else
				{
					strWork = strWork + Conversions.ToString("&#") + Conversions.ToString(Strings.Asc(sOne)) + Conversions.ToString(";");
				}

			}

			// convert carriage returns
			strWork = Strings.Replace(strWork, "\r\n", "<br>", 1, -1, CompareMethod.Binary);
			// "\r\n" is replaced first so a CRLF pair gives one "<br>" instead of two.
			strWork = Strings.Replace(strWork, "\r", "<br>", 1, -1, CompareMethod.Binary);
			strWork = Strings.Replace(strWork, "\n", "<br>", 1, -1, CompareMethod.Binary);

			// return value
			return strWork;

		}

		/// <summary>
		/// Cuts the string at the first NUL, so "abc\0xyz" becomes "abc". Null or empty input gives
		/// "".
		/// </summary>
		private string RemoveChr0(string strOriginal)
		{
			try
			{
				if (string.IsNullOrEmpty(strOriginal))
				{
					return "";
				}
				int result = strOriginal.IndexOf('\0');
				if (result >= 0)
				{
					return strOriginal.Substring(0, result);
				}

				return strOriginal;
			}
			catch (Exception ex)
			{
				// error
				return "";
			}
		}

		/// <summary>
		/// Call before LoadFile. It only keeps effect when NoLDAP is off, since LoadFile skips the
		/// lookup only when this value is non-empty.
		/// </summary>
		public void OverrideFromAddress(string sNew)
		{
			// store
			mstrFromAddress = RemoveEmailBrackets(sNew);
		}

		public void NoLDAP(bool bNo)
		{
			// store
			mblnNoLDAP = bNo;
		}

		private string RemoveEmailBrackets(string strWork)
		{

			// local variables
			int lStart;
			int lEnd;

			// clear
			if (string.IsNullOrEmpty(strWork))
			{
				return "";
			}

			// look for '@', no '@', no email
			int lPos = strWork.IndexOf("@");
			if (lPos < 0)
			{
				return strWork;
			}

			// look for "<" - "@" - ">"
			lStart = -1;
			try
			{
				lStart = strWork.LastIndexOf("<", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			lEnd = -1;
			try
			{
				lEnd = strWork.IndexOf(">", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			if (lStart >= 0 && lEnd > 0)
			{
				strWork = strWork.Substring(lStart + 1, lEnd - lStart - 1);
			}

			// look for "(" - "@" - ")"
			lStart = -1;
			try
			{
				lStart = strWork.LastIndexOf("(", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			lEnd = -1;
			try
			{
				lEnd = strWork.IndexOf(")", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			if (lStart > 0 && lEnd > 0)
			{
				strWork = strWork.Substring(lStart + 1, lEnd - lStart - 1);
			}

			// look for "[" - "@" - "]"
			lStart = -1;
			try
			{
				lStart = strWork.LastIndexOf("[", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			lEnd = -1;
			try
			{
				lEnd = strWork.IndexOf("]", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			if (lStart > 0 && lEnd > 0)
			{
				strWork = strWork.Substring(lStart + 1, lEnd - lStart - 1);
			}

			// look for "{" - "@" - "}"
			lStart = -1;
			try
			{
				lStart = strWork.LastIndexOf("{", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			lEnd = -1;
			try
			{
				lEnd = strWork.IndexOf("}", lPos);
			}
			catch (Exception ex)
			{
				// ok
			}
			if (lStart > 0 && lEnd > 0)
			{
				strWork = strWork.Substring(lStart + 1, lEnd - lStart - 1);
			}

			// store
			return strWork;

		}

		/// <summary>
		/// Replaces \ / ? : * " &lt; &gt; | and characters below code 32 with "_". For example,
		/// "a:b?.pdf" becomes "a_b_.pdf". The output length always equals the input length.
		/// </summary>
		private string MakeFilePathSafe(string sOrg)
		{

			// local variables
			int lLength;
			int i;
			string sResult = "";
			string sChar;

			// check length
			lLength = sOrg.Length;

			// changes characters to underscore
			for (i = 1; i <= lLength; i++)
			{

				// get one character
				sChar = sOrg.Substring(i - 1, 1);

				// is it bad
				switch (sChar ?? "")
				{
					case @"\":
						{
							sResult += "_";
							break;
						}

					case "/":
						{
							sResult += "_";
							break;
						}

					case "?":
						{
							sResult += "_";
							break;
						}

					case ":":
						{
							sResult += "_";
							break;
						}

					case "*":
						{
							sResult += "_";
							break;
						}

					case "\"":
						{
							sResult += "_";
							break;
						}

					case "<":
						{
							sResult += "_";
							break;
						}

					case ">":
						{
							sResult += "_";
							break;
						}

					case "|":
						{
							sResult += "_";
							break;
						}

					default:
						{
							if (Strings.Asc(sChar) < 32)
							{
								sResult += "_";
							}
							else
							{
								sResult += sChar;
							}

							break;
						}

				}

			}

			// return result
			return sResult;

		}

		/// <summary>
		/// Deletes every tracked temp file. Read-only files are set to Normal first so File.Delete
		/// can remove them. Failures are ignored, and the collection is not emptied.
		/// </summary>
		public void ClearTempFiles()
		{

			// local variables
			object vItem;

			// delete attachments
			foreach (object vItem2 in mcolTempFiles)
			{
				vItem = vItem2;
				try
				{
					try
					{
						File.SetAttributes(Conversions.ToString(vItem), FileAttributes.Normal);
					}
					catch (Exception ex)
					{
						// ok
					}

					File.Delete(Conversions.ToString(vItem));
				}
				catch (Exception ex)
				{
					// ok
				}
			}

		}

	}

}
