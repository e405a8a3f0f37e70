using System;
using System.Security.Cryptography;

namespace Aspose.Drawing.Sys.Security.Cryptography;

/// <summary>
/// Derives key bytes from a password, salt and iteration count, switching to the v implementation
/// whenever the platform's Rfc2898DeriveBytes fails.
/// </summary>
internal sealed class FallbackDeriveBytes: DeriveBytes
{
	/// <summary>
	/// Process-wide and sticky: once any instance hits a failure, every later instance goes
	/// straight to v.
	/// </summary>
	private static volatile bool useFallback;
	private DeriveBytes inner;
	private readonly byte[] password;
	private readonly byte[] salt;
	private readonly int iterations;
  public FallbackDeriveBytes(byte[] password, byte[] salt, int iterations)
	{
		this.password = password;
		this.salt = salt;
		this.iterations = iterations;
		if(!FallbackDeriveBytes.useFallback)
		{
			try
			{
				this.inner = new Rfc2898DeriveBytes(password, salt, iterations);
			}
			catch
			{
				FallbackDeriveBytes.useFallback = true;
			}
		}
		if(this.inner == null)
		{
			this.inner = new v(password, salt, iterations);
		}
	}
  public override byte[] GetBytes(int cb)
	{
		byte[] array = null;
		if(this.inner is Rfc2898DeriveBytes)
		{
			try
			{
				array = this.inner.GetBytes(cb);
			}
			catch
			{
				FallbackDeriveBytes.useFallback = true;
				this.inner = new v(this.password, this.salt, this.iterations);
			}
		}
		// A null here means the platform call threw or v is in use; v is built from the stored
		// inputs only once, so later calls continue its stream.
		if(array == null)
		{
			array = this.inner.GetBytes(cb);
		}
		return array;
	}
  public override void Reset()
	{
		throw new NotSupportedException();
	}
}
