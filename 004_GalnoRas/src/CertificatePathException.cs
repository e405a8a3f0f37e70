/*
 * Exception for a failure along a certificate path. It can carry an inner cause, the path, and the
 * index of the certificate involved, with -1 meaning no particular certificate.
 */
using System;
using System.Diagnostics;

internal sealed class CertificatePathException : qge
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Exception cause;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private dut certPath;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int certIndex = -1;

		/// <summary>
		/// Uses the cause's message when the base message is null, and yields null only when both
		/// are null.
		/// </summary>
		public override string Message => base.Message ?? cause?.Message;

		public CertificatePathException()
		{
		}

		public CertificatePathException(string a)
			: base(a)
		{
		}

		public CertificatePathException(string a, Exception b)
			: base(a)
		{
			cause = b;
		}

		public CertificatePathException(string a, Exception b, dut c, int l)
			: base(a)
		{
			// A null path is accepted only with index -1. With a path, the index must run from -1
			// to the certificate count minus one, so three certificates allow -1, 0, 1 and 2.
			if (c == null)
			{
				if (l != -1)
				{
					throw new ArgumentNullException("certPath = null and index != -1");
				}
			}
			else if (l < -1 || l >= c.__ne7f0a35bf775d86dcb78b373().Count)
			{
				throw new IndexOutOfRangeException(" index < -1 or out of bound of certPath.getCertificates()");
			}
			cause = b;
			certPath = c;
			certIndex = l;
		}

		public dut GetCertPath()
		{
			return certPath;
		}

		public int GetCertIndex()
		{
			return certIndex;
		}
	}
