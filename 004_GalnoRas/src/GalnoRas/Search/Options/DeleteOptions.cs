/*
 * Holds a single IsAsync flag that defaults to false. It round-trips through a stream as one bool:
 * Save writes the flag and the stream constructor reads it back in the same form.
 */
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Net.Mail;
using System.Net.Mime;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;

namespace GalnoRas.Search.Options
{
	[ComVisible(false)]
	public class DeleteOptions
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isAsync;

		public DeleteOptions()
		{
			this.IsAsync = false;
		}

		/// <summary>
		/// This must read exactly what Save writes, in the same order, so any new field needs
		/// matching changes in both places.
		/// </summary>
		internal DeleteOptions(Stream stream)
		{
			this.IsAsync = BinarySerializer.ReadBool(stream);
		}

		public bool IsAsync
		{
			get
			{
				return this.isAsync;
			}
			set
			{
				this.isAsync = value;
			}
		}

		internal void Save(Stream stream)
		{
			BinarySerializer.Write(this.IsAsync, stream);
		}
	}
}
