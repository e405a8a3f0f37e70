/*
 * Abstract base for signature update and delete operations. It keeps the action kind, the
 * processed document's signature collection, the list of signatures actually handled and a
 * metadata handler. LinkDigitalSignatures matches the document's digital signatures to their meta
 * entries, marks them deleted and records them as handled. ApplyMetadata then writes an action
 * record and re-serializes the metadata through the handler. CreateResult splits the document's
 * signatures into succeeded and failed by membership in the handled list.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal abstract class SignatureOperation2 : SignatureOperation
{
	#region Fields
	private SignatureCollection _document;
	private List<BaseSignature> _signatures;
	private ChangeKind _action;
	private IDocumentReader _callback;
	private IMetadataSignatureStore _metadataHandler;
	#endregion Fields

	#region Constructors
	/// <summary>
	/// The action and the metadata handler have private setters, so they keep the values given here
	/// for the object's lifetime; the handled list starts out empty.
	/// </summary>
	protected SignatureOperation2(ProcessType processType, ChangeKind operation, IValueSetter signHandler, IMetadataSignatureStore metadataHandler, ISignatureFactory signatureDomainHandler, SignatureSettings signatureSettings)
		: base(processType, signHandler, signatureDomainHandler, signatureSettings)
	{
		SetAction(operation);
		SetMetadataHandler(metadataHandler);
		SetSignatures(new List<BaseSignature>());
	}
	#endregion Constructors

	#region Properties

	/// <summary>
	/// Gets the signature collection of the processed document
	/// </summary>
	internal SignatureCollection GetDocument2()
	{
		return _document;
	}

	internal void SetDocument(SignatureCollection document)
	{
		_document = document;
	}

	/// <summary>
	/// Gets the signatures which need to be updated or deleted
	/// </summary>
	internal List<BaseSignature> GetSignatures()
	{
		return _signatures;
	}

	internal void SetSignatures(List<BaseSignature> signatures)
	{
		_signatures = signatures;
	}

	/// <summary>
	/// Gets the operation which handler need to complete
	/// </summary>
	internal ChangeKind GetAction()
	{
		return _action;
	}

	private void SetAction(ChangeKind action)
	{
		_action = action;
	}

	/// <summary>
	/// Gets the callback that is notified when processing is completed.
	/// </summary>
	internal IDocumentReader GetCallback()
	{
		return _callback;
	}

	internal void SetCallback(IDocumentReader callback)
	{
		_callback = callback;
	}
	#endregion Properties

	internal override int GetPageCountCore()
	{
		return 1;
	}

	/// <summary>
	/// Notifies only when both the base document (GetDocument, not GetDocument2) and a callback are
	/// present; the callback receives this operation.
	/// </summary>
	internal virtual void NotifyCompleted()
	{
		if (GetDocument() != null)
		{
			if (GetCallback() != null)
			{
				GetCallback().ExportToImage(this);
			}
		}
	}

	internal override void OnPrepare()
	{
	}
	#region Metainfo work functions

	/// <summary>
	/// Gets the handler of the metadata signature
	/// </summary>
	internal IMetadataSignatureStore GetMetadataHandler()
	{
		return _metadataHandler;
	}

	private void SetMetadataHandler(IMetadataSignatureStore metadataHandler)
	{
		_metadataHandler = metadataHandler;
	}

	/// <summary>
	/// Sets the meta param.
	/// </summary>
	/// <param name="signature">The signature.</param>
	/// <param name="metaInfo">The meta information.</param>
	internal void UpdateSignatureMeta(BaseSignature signature, SignatureMetaInfo metaInfo)
	{
		// Copies the signature flag and stamps the same UTC time on both objects. The meta entry
		// is queued in AddedSignatures only if it already belongs to the collection's Signatures.
		metaInfo.IsSignature = signature.IsSignature;
		signature.ModifiedOn = metaInfo.ModifiedOn = DateTime.UtcNow;
		if (GetSignatureCollection().Signatures.Contains(metaInfo))
		{
			GetSignatureCollection().AddedSignatures.Add(metaInfo);
		}
	}

	/// <summary>
	/// Sets the deleted.
	/// </summary>
	/// <param name="signatureMetaInfo">The signature meta information.</param>
	internal void MarkDeleted(SignatureMetaInfo signatureMetaInfo)
	{
		// An entry that is not in the collection is left untouched and is not even flagged as
		// deleted.
		if (GetSignatureCollection().Signatures.Contains(signatureMetaInfo))
		{
			signatureMetaInfo.Deleted = true;
			GetSignatureCollection().AddedSignatures.Add(signatureMetaInfo);
		}
	}

	/// <summary>
	/// Marks the digital signatures of the meta information as deleted.
	/// </summary>
	internal void DeleteOldDigitalSignatures()
	{
		foreach (var signatureMetaInfo in GetSignatureMetaInfos())
		{
			// Only digital entries that are not yet deleted get marked, so a repeated call adds
			// nothing new to AddedSignatures.
			if (signatureMetaInfo.SignatureType != SignatureType.Digital) continue;
			if (!signatureMetaInfo.Deleted)
			{
				MarkDeleted(signatureMetaInfo);
			}
		}
	}

	private List<SignatureMetaInfo> GetSignatureMetaInfos()
	{
		return GetSignatureCollection().Signatures;
	}

	/// <summary>
	/// Removes the digital signatures.
	/// </summary>
	/// <returns>System.Int32.</returns>
	internal int LinkDigitalSignatures()
	{
		DigitalSignature ds = null;
		int counter = 0;

		//if there are digital signatures - remove them from document
		if (GetDocument2().GetDigitalSignatures().Count > 0)
		{
			foreach (var s in GetDocument2().GetDigitalSignatures())
			{
				ds = s;

				// A signature is skipped, and not counted, if it has no meta entry or its entry is
				// already deleted. Each remaining one is marked, added to the handled list and
				// counted. For example, three digital signatures, one unknown and one already
				// deleted, return 1.
				SignatureMetaInfo signatureMetaInfo = GetSignatureCollection().GetBySignatureId(ds.SignatureId);
				if (signatureMetaInfo == null) continue;
				if (!signatureMetaInfo.Deleted)
				{
					MarkDeleted(signatureMetaInfo);
					AddSignature(ds);
					counter++;
				}
			}
		}

		return counter;
	}

	/// <summary>
	/// Updates the meta information.
	/// </summary>
	internal virtual void UpdateMetainformation()
	{
	}

	/// <summary>
	/// Updates the digital signed document.
	/// </summary>
	internal void ApplyMetadata()
	{
		// Without a metadata handler, no metadata is written for either action.
		if (GetMetadataHandler() == null) return;
		if (GetAction() == ChangeKind.Update)
		{
			BuildActionMetaInfo();
			var metadataSignature = SerializeMetaInfo(GetMetadataHandler(), GetSignatureCollection());
			if (metadataSignature != null)
			{
				GetMetadataHandler().SetSignature(this, metadataSignature);
			}
		}
		else if (GetAction() == ChangeKind.Delete)
		{
			// Delete writes metadata only when the collection asks for a digital signature to be
			// removed. The handler's current signature is removed before the new metadata is set,
			// so a null serialization leaves it removed.
			if (GetSignatureCollection().NeedRemoveDigitalSignature())
			{
				BuildActionMetaInfo();
				GetMetadataHandler().RemoveSignature(this);
				var metadataSignature = SerializeMetaInfo(GetMetadataHandler(), GetSignatureCollection());
				if (metadataSignature != null)
					GetMetadataHandler().SetSignature(this, metadataSignature);
			}
		}
	}

	internal string GetThumbprint(DigitalSignature signature)
	{
		SignatureMetaInfo signatureMetaInfo;
		string thumbprint = string.Empty;
		// The certificate thumbprint is used only for signatures with original bounds. Otherwise,
		// or when that thumbprint is null or empty, the digital meta entry's thumbprint is used,
		// so the result can still be null or empty when neither source has a value.
		if (signature.HasOriginalBounds())
			thumbprint = signature.Certificate?.Thumbprint;
		if (string.IsNullOrEmpty(thumbprint))
		{
			signatureMetaInfo = GetSignatureCollection().GetBySignatureId(signature.SignatureId);
			if (signatureMetaInfo != null)
			{
				var digitalSignatureMetaInfo = signatureMetaInfo as DigitalSignatureMetaInfo;
				if (digitalSignatureMetaInfo != null)
					thumbprint = digitalSignatureMetaInfo.Thumbprint;
			}
		}
		return thumbprint;
	}

	internal void BuildActionMetaInfo()
	{
		//Fill Action(DigitalSignatureCreated or DigitalSignatureDeleted) info on metadata
		int start, length;

		// Any action other than Update is recorded as DigitalSignatureDelete.
		ProcessType actType = (GetAction() == ChangeKind.Update) ? ProcessType.DigitalSignatureCreate : ProcessType.DigitalSignatureDelete;

		// start is the handled count and length is the document's remaining signatures: for
		// example, 5 document signatures with 2 handled give start 2 and length 3.
		start = GetSignatures().Count;
		length = GetDocument2().GetSignatures().Count - start;

		ActionMetaInfo am = GetSignatureCollection().CreateActionMetaInfo(actType, start, length);
		am.Signatures = new string[GetSignatures().Count];

		int i = 0;
		foreach (BaseSignature signature in GetSignatures())
		{
			am.Signatures[i++] = signature.SignatureId;
		}
	}
	#endregion Metainfo work functions

	internal void AddSignature(BaseSignature signature)
	{
		GetSignatures().Add(signature);
	}

	internal IResult CreateResult()
	{
		IResult result = null;
		// Actions other than Update and Delete yield a null result.
		switch (GetAction())
		{
			case ChangeKind.Update:
				result = new UpdateResult(this);
				break;

			case ChangeKind.Delete:
				result = new DeleteResult(this);
				break;
		}

		if (result != null)
		{
			// Each document signature goes to Succeeded if the handled list contains it, using
			// List.Contains equality, and to Failed otherwise.
			foreach (BaseSignature signature in GetDocument2().GetSignatures())
			{
				if (GetSignatures().Contains(signature))
					result.Succeeded.Add(signature);
				else
					result.Failed.Add(signature);
			}
		}
		return result;
	}

	internal bool HasPendingChanges()
	{
		// Any handled signature makes this true. Otherwise the settings flag for the current
		// action decides, and any other action gives false.
		var retVal = GetSignatures().Count > 0;

		//saving attempt flags for special case operations
		if (!retVal)
		{
			retVal = GetAction() == ChangeKind.Update ? GetSettings().SaveDocumentOnEmptyUpdate : retVal;
			retVal = GetAction() == ChangeKind.Delete ? GetSettings().SaveDocumentOnEmptyDelete : retVal;
		}
		return retVal;
	}
}
