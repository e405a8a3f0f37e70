/*
 * Keeps a process-wide map from meta-info type names to their Type objects. The static constructor
 * fills it with six entries before first use. The setter replaces the whole map for every caller,
 * so later lookups see only the new dictionary, or null if null was passed.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal static class SignatureMetaInfoRegistry
{
	private static Dictionary<string, Type> metaInfoTypes;

	static SignatureMetaInfoRegistry()
	{
		// Dictionary.Add throws ArgumentException on a duplicate key, so each name may appear only
		// once below.
		metaInfoTypes = new Dictionary<string, Type>();
		GetMetaInfoTypes().Add("TextSignatureMetaInfo", typeof(TextSignatureMetaInfo));
		GetMetaInfoTypes().Add("ImageSignatureMetaInfo", typeof(ImageSignatureMetaInfo));
		GetMetaInfoTypes().Add("BarcodeSignatureMetaInfo", typeof(BarcodeSignatureMetaInfo));
		GetMetaInfoTypes().Add("QRCodeSignatureMetaInfo", typeof(QRCodeSignatureMetaInfo));
		GetMetaInfoTypes().Add("FormFieldSignatureMetaInfo", typeof(FormFieldSignatureMetaInfo));
		GetMetaInfoTypes().Add("DigitalSignatureMetaInfo", typeof(DigitalSignatureMetaInfo));
	}

	internal static Dictionary<string, Type> GetMetaInfoTypes()
	{
		return metaInfoTypes;
	}

	internal static void SetMetaInfoTypes(Dictionary<string, Type> value)
	{
		metaInfoTypes = value;
	}
}
