/*
 * Carries raw key bytes as an AsymmetricKeyBase built with false and the given algorithm. The
 * bytes pass through ByteArrayHelper.achy when stored and again on every GetData call.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using B = System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
namespace ZenbeMex;

internal sealed class ByteArrayPart : AsymmetricKeyBase
{
	private readonly byte[] data;

	public ByteArrayPart(KeyAlgorithm2 algorithm, byte[] bytes)
		: base(false, algorithm)
	{
		data = ByteArrayHelper.achy(bytes);
	}

	public byte[] GetData()
	{
		return ByteArrayHelper.achy(data);
	}
}
