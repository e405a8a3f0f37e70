/// <summary>
/// Four signature parts numbered 0–3, with ContentType as 0.
/// </summary>
internal enum SignaturePart
{
	ContentType,
	Digest,
	Signature,
	DigestAlgorithmIdentifier
}
