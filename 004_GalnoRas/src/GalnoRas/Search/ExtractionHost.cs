/*
 * Runs document extraction in a child process that talks to its parent over a pipe named by the
 * first command-line argument. Incoming pipe messages are dispatched by type. An extraction
 * request runs on a background thread, a license message is applied, a password response releases
 * a waiting extraction, and a stop message ends Run. Extractor events go back over the same pipe
 * as error, image and password-request messages. Construct the host, call Run, then call Dispose.
 */
using GalnoRas.Search.Events;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace GalnoRas.Search
{
	/// <summary>
	/// Hosts the extractor process.
	/// </summary>
	[ComVisible(false)]
	public class ExtractionHost : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PipeClient m_channel;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Extractor m_extractor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PasswordResponseMessage password_response;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ManualResetEvent waitForResponse = new ManualResetEvent(false);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ManualResetEvent waitForStopClient = new ManualResetEvent(false);

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtractionHost" /> class.
		/// </summary>
		/// <param name="args">The command line arguments; the first one is the pipe name.</param>
		public ExtractionHost(string[] args)
		{
			// An empty array fails here, before any channel or extractor exists. Any arguments
			// after the first are ignored.
			if (args.Length < 1)
				throw new ArgumentException("The pipe name was not passed to the child process.");
			string pipeName = args[0];

			m_channel = new PipeClient(pipeName);
			m_channel.AddErrorHandler(HandleMessages);

			m_extractor = new Extractor();
			m_extractor.ErrorOccurred += HandleMessages;
			m_extractor.ImagePreparing += HandleMessages;
			m_extractor.PasswordRequired += HandleMessages;
		}

		/// <summary>
		/// Disposes.
		/// </summary>
		public void Dispose()
		{
			if (m_channel != null)
			{
				m_channel.RemoveErrorHandler(HandleMessages);
				m_channel.Stop();
				m_channel.Dispose();
			}

			if (m_extractor != null)
			{
				m_extractor.ErrorOccurred -= HandleMessages;
				m_extractor.ImagePreparing -= HandleMessages;
				m_extractor.PasswordRequired -= HandleMessages;
			}
		}

		/// <summary>
		/// Runs application.
		/// </summary>
		public void Run()
		{
			// WaitOne without a timeout returns true once the stop event is set, so the loop exits
			// on the first signal.
			m_channel.Start2();
			try
			{
				while (true)
				{
					if (waitForStopClient.WaitOne())
						break;
				}
			}
			catch (ObjectDisposedException) { }
		}

		/// <summary>
		/// Routes each message by type to the typed overloads. Any other type throws
		/// NotSupportedException.
		/// </summary>
		private void HandleMessages(PipeMessage msg)
		{
			switch (msg.GetMessageType())
			{
				case MessageType.ExtractDocumentRequest:
					HandleMessages((ExtractDocumentMessage)msg);
					break;
				case MessageType.SendLicense:
					HandleMessages((LicenseMessage)msg);
					break;
				case MessageType.PasswordResponse:
					HandleMessages((PasswordResponseMessage)msg);
					break;
				case MessageType.StopClient:
					HandleMessages();
					break;
				default:
					throw new NotSupportedException("Message type is not supported on the client: " + msg.GetMessageType());
			}
		}

		private void HandleMessages()
		{
			// clean resources
			waitForStopClient.Set();
			m_channel.Stop();
		}

		private void HandleMessages(ExtractDocumentMessage msg)
		{
			// Extraction runs on its own background thread so this dispatch returns at once. That
			// matters because the extraction may block in the password handler until a later
			// PasswordResponse message arrives.
			Thread thread = new Thread(HandleMessagesOnThread);
			thread.IsBackground = true;
			thread.Start(msg);
		}

		private void HandleMessages(LicenseMessage msg)
		{
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(msg.GetLicenseXml())))
			{
				License license = new License();
				license.SetLicense(stream);
			}
		}

		/// <summary>
		/// The response is stored before the event is set, so the woken extraction thread sees it.
		/// </summary>
		private void HandleMessages(PasswordResponseMessage passwordResponse)
		{
			password_response = passwordResponse;
			waitForResponse.Set();
		}

		private void HandleMessages(object sender, IndexErrorEventArgs e)
		{
			ErrorMessage errorMessage = new ErrorMessage(e.Message);
			m_channel.WriteMessage(errorMessage);
		}

		private void HandleMessages(object sender, ImagePreparingEventArgs e)
		{
			ImagePreparingMessage message = new ImagePreparingMessage(e.DocumentKey, e.InnerPath,
				e.ImageIndex, e.ImageFrames, e.ImageStream);
			m_channel.WriteMessage(message);
		}

		private void HandleMessages(object sender, PasswordRequiredEventArgs e)
		{
			PasswordRequiredMessage passwordRequestMessage = new PasswordRequiredMessage(e.DocumentFullPath);
			// Resetting before the request is written clears any earlier signal, so the wait
			// blocks until this request is answered. If no response is stored, Password is left
			// unchanged.
			waitForResponse.Reset();
			m_channel.WriteMessage(passwordRequestMessage);

			waitForResponse.WaitOne();

			if (password_response != null)
				e.Password = password_response.GetPassword();
		}

		private void HandleMessagesOnThread(object arg)
		{
			try
			{
				ExtractDocumentMessage request = (ExtractDocumentMessage)arg;
				// IndexType is set on the single shared extractor before every extraction.
				m_extractor.Settings.IndexType = request.GetIndexType();
				ExtractDocumentResponse response = new ExtractDocumentResponse(m_extractor.Extract(request.GetDocument(), request.GetExtractionOptions()));
				m_channel.WriteMessage(response);
			}
			catch (Exception ex)
			{
				// On failure, the exception text is sent to the parent, Run is released and the
				// channel is stopped. Rethrowing leaves the exception unhandled on this thread,
				// which in .NET ends the process.
				ExceptionMessage exceptionMessage = new ExceptionMessage(ex.ToString());
				m_channel.WriteMessage(exceptionMessage);
				waitForStopClient.Set();
				m_channel.Stop();
				throw;
			}
		}
	}
}
