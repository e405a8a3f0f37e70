/*
 * Turns form field signature metadata into the matching signature object. The field type picks a
 * concrete signature class, built from the stored name and text. The new object then receives the
 * whole metadata through a follow-up call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Creates form field signatures from their metadata.
/// </summary>
internal sealed class FormFieldSignatureFactory : SignatureMatcher
{
	internal override global::GalnoRas.Signature.Domain.BaseSignature __nd84bb669259178228eded7d3(global::GalnoRas.Signature.Domain.Signatures.MetaInfo.SignatureMetaInfo metadataInfo)
	{
		// Callers must pass form field metadata, since the switch below reads its Type directly.
		global::GalnoRas.Signature.Domain.Signatures.MetaInfo.FormFieldSignatureMetaInfo metaInfo = metadataInfo as global::GalnoRas.Signature.Domain.Signatures.MetaInfo.FormFieldSignatureMetaInfo;
		global::GalnoRas.Signature.Domain.FormFieldSignature baseSignature = null;
		switch (metaInfo.Type)
		{
		case global::GalnoRas.Signature.Domain.FormFieldType.Text:
			baseSignature = new global::GalnoRas.Signature.Domain.TextFormFieldSignature(metaInfo.Name, metaInfo.Text);
			break;
		case global::GalnoRas.Signature.Domain.FormFieldType.Checkbox:
			// The stored text is compared case-sensitively with "True", so any other text,
			// including "true", gives an unchecked box.
			baseSignature = new global::GalnoRas.Signature.Domain.CheckboxFormFieldSignature(metaInfo.Name, metaInfo.Text == "True");
			break;
		case global::GalnoRas.Signature.Domain.FormFieldType.Combobox:
			baseSignature = new global::GalnoRas.Signature.Domain.ComboboxFormFieldSignature(metaInfo.Name, (List<string>)null, (object)metaInfo.Text);
			break;
		case global::GalnoRas.Signature.Domain.FormFieldType.Radio:
			baseSignature = new global::GalnoRas.Signature.Domain.RadioButtonFormFieldSignature(metaInfo.Name, (List<string>)null, (object)metaInfo.Text);
			break;
		case global::GalnoRas.Signature.Domain.FormFieldType.DigitalSignature:
			baseSignature = new global::GalnoRas.Signature.Domain.DigitalFormFieldSignature(metaInfo.Name);
			break;
		}
		// A type with no case leaves the result null, so this call is skipped and null is
		// returned.
		baseSignature?.__n5bbcebe023cada08a5636e75(metadataInfo);
		return baseSignature;
	}
}
