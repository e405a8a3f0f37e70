/*
 * Writes a protected document through a PartWriter over a PacketTransport, with one WriteContext
 * carrying shared state between methods. ProtectWithOptions links a new pul to the context and
 * calls WriteProtectedDocument. That method gets settings from record 1 or a tracker's owner, gets
 * the main bytes from BuildEncryptedBytes and writes them as record 2. It then reads and writes
 * numbered records in a fixed order before returning a SocketStreamWrapper. BuildEncryptedBytes
 * decides whether the key state in the settings is reused or a new key is made from the context.
 * Any failure closes the transport with an error code and wipes the key through Finish.
 */
using System;
using System.Collections.Generic;
using sd = System.Drawing;

internal sealed class SecureDocumentWriter : SignedPackage
{
	protected bool enabled = true;

	public SecureDocumentWriter()
	{
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	/// <summary>
	/// Same as ProtectWithOptions with no tracker, so the settings are read from the first record.
	/// </summary>
	public SocketStreamWrapper Protect(IExtendedRecord context, qgm loadOptions)
	{
		return this.ProtectWithOptions(context, loadOptions, null);
	}

	public SocketStreamWrapper ProtectWithOptions(IExtendedRecord context, qgm loadOptions, ChunkRecord progressTracker)
	{
		if (context == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077824129));
		}
		if (loadOptions == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077824140));
		}
		// The document, the WriteContext and the context are linked to each other before any bytes
		// move, and the transport is registered with the context through Update(IFlushable).
		pul spreadsheet = new pul(((IDocumentPart2)context).Update());
		SecureDocumentWriter.WriteContext state = new SecureDocumentWriter.WriteContext();
		state.Context = context;
		state.Document = spreadsheet;
		context.Payload((DataPayload)spreadsheet);
		spreadsheet.dqmq((IDocumentPart2)context);
		BodyBlock spreadsheetExtra = spreadsheet.Body();
		spreadsheetExtra.aila = context.IsLocked();
		PacketTransport bufferPool = new PacketTransport(spreadsheet, context, loadOptions);
		((IDocumentPart2)context).Update((IFlushable)bufferPool);
		// A CodecException2 keeps its own code, an IOException aborts with 80 and propagates
		// unchanged, and any other exception is wrapped in a CodecException2 with code 80. Each
		// path aborts before leaving, and ailx runs on the body in every case.
		try
		{
			return WriteProtectedDocument(state, bufferPool, progressTracker);
		}
		catch (CodecException2 e)
		{
			AbortWithCode(state, bufferPool, e.ekht());
			throw;
		}
		catch (System.IO.IOException)
		{
			AbortWithCode(state, bufferPool, (short)80);
			throw;
		}
		catch (System.Exception e1)
		{
			AbortWithCode(state, bufferPool, (short)80);
			throw new CodecException2((short)80, e1);
		}
		finally
		{
			spreadsheetExtra.ailx();
		}
	}

	/// <summary>
	/// Closes the transport first, then wipes the key and clears the reader and key info through
	/// Finish.
	/// </summary>
	internal void AbortWithCode(SecureDocumentWriter.WriteContext state, PacketTransport spreadsheetReader, short e)
	{
		spreadsheetReader.CloseWithCode(e);
		this.Finish(state);
	}

	internal SocketStreamWrapper WriteProtectedDocument(SecureDocumentWriter.WriteContext state, PacketTransport spreadsheetReader, ChunkRecord progressTracker)
	{
		pul spreadsheet;
		BodyBlock spreadsheetExtra;
		PartWriter.pqc readStatus;
		PartWriter spreadsheetRestHandler;
		pul spreadsheet_1 = state.Document;
		spreadsheet = spreadsheet_1;
		spreadsheetExtra = spreadsheet_1.Body();
		spreadsheetRestHandler = new PartWriter(spreadsheet_1, spreadsheetReader, state.Context.Count(), ArrayHelper.awyf((IDocumentPart2)state.Context), progressTracker);
		readStatus = null;
		// Without a tracker, the first record must be of kind 1 and hold the settings; any other
		// kind throws code 10. With a tracker, its owner's settings are used and no record is
		// read.
		if (progressTracker == null)
		{
			readStatus = spreadsheetRestHandler.dkza();
			if (readStatus.dkzk() == 1)
			{
				LoadSettings(state, readStatus.dkzl());
			}
			else
			{
				throw new CodecException2((short)10);
			}
			readStatus = null;
		}
		else
		{
			ApplySettings(state, progressTracker.GetOwner());
			progressTracker = null;
		}
		EffectFormat saveFormat;
		System.Collections.Generic.IList<CachedImage> customProperties;
		byte[] workbookRelStream;
		TypedValueEnvelope defineNamesPart;
		byte[] defineNamesData;
		// Must follow the settings step, since BuildEncryptedBytes reads state.Settings and then
		// sets it to null; its result goes out as record 2.
		byte[] spreadsheetData = BuildEncryptedBytes(state, spreadsheetReader);
		saveFormat = spreadsheet.Third();
		spreadsheetReader.SetLocalId(saveFormat);
		spreadsheetReader.SetRemoteId(saveFormat);
		spreadsheetRestHandler.dkyx(
			2, spreadsheetData);
		spreadsheetRestHandler.dkyy().Read2();
		// When aimu() holds, the method ends after the two record-20 steps and the digest check,
		// fills body values from state.KeyInfo, and skips the tag, entity, 14, 16 and trailer
		// records.
		if (spreadsheetExtra.aimu())
		{
			spreadsheetExtra.aikn = state.Reader;
			spreadsheetReader.CommitSession(ArrayHelper.awyn((IPacket)spreadsheet));
			spreadsheetExtra.ailt = ArrayHelper.awyf((IPacket)spreadsheet, spreadsheetRestHandler.dkyy(), true);
			spreadsheetRestHandler.dkyx(20, spreadsheetExtra.aimz());
			spreadsheetExtra.ailu = ArrayHelper.awyf((IPacket)spreadsheet, spreadsheetRestHandler.dkyy(), false);
			this.VerifyDigest(spreadsheetRestHandler.dkyx(20), spreadsheetExtra.aine());
			spreadsheetRestHandler.dkzb();
			if (spreadsheetExtra.aims())
			{
				spreadsheetExtra.aikx = spreadsheetExtra.aimz();
			}
			spreadsheetExtra.ailn = state.KeyInfo.ajws();
			spreadsheetExtra.ailo = state.KeyInfo.ajwv();
			spreadsheetExtra.aiku = state.KeyInfo.ajww();
			spreadsheetExtra.aikv = state.KeyInfo.ajwy();
			spreadsheet.dqmq((IDocumentPart2)state.Context, state.Key);
			spreadsheetReader.StartRenewal(state.ChunkSource, state.Revision == 1);
			return new SocketStreamWrapper(spreadsheetReader, state.Context.HasData());
		}
		// Tags from the context, if any, are serialized and written as record 23.
		customProperties = state.Context.Tags();
		if (customProperties != null)
		{
			byte[] d = SignedPackage.SerializeRecords(customProperties);

			spreadsheetRestHandler.dkyx(23, d);
		}
		state.Request = ArrayHelper.awyf((DataPayload)spreadsheet, state.Context);
		state.ResultProvider = null;
		// A result provider is made only when aimx() is not a list kind. Without one the request
		// is submitted bare, and aikw ends up as the bytes of an unused stream.
		if (!KindHelper.IsListKind(spreadsheetExtra.aimx()))
		{
			state.ResultProvider = ArrayHelper.awyf(state.Context);
		}
		ContentEncryptor oixSchemaTarget;
		System.IO.MemoryStream oixSchemaCrtStream;
		oixSchemaTarget = null;
		oixSchemaCrtStream = new System.IO.MemoryStream();
		if (state.ResultProvider == null)
		{
			state.Request.Submit();
		}
		else
		{
			state.Request.Submit(state.ResultProvider);
			oixSchemaTarget = state.ResultProvider.GetResult();
			SignedPackage.SaveEncrypted(spreadsheet, spreadsheetRestHandler, oixSchemaTarget, oixSchemaCrtStream);
		}
		spreadsheetExtra.aikw = oixSchemaCrtStream.ToArray();
		// ailq, which BuildEncryptedBytes may have set to 1 or 2, is reset to 0 when there is no
		// result or dmmv() holds.
		if ((oixSchemaTarget == null) || oixSchemaTarget.dmmv())
		{
			spreadsheetExtra.ailq = 0;
		}
		if (spreadsheetExtra.ainr() > 0)
		{
			defineNamesPart = state.Context.Extra();
			if (defineNamesPart != null)
			{
				defineNamesData = SerializeDescriptor(state, defineNamesPart);

				spreadsheetRestHandler.dkyx(22, defineNamesData);
			}
		}
		workbookRelStream = state.Request.Snapshot();
		if (workbookRelStream != null)
		{
			spreadsheetRestHandler.dkyx(12, workbookRelStream);
		}
		if (state.ResultProvider != null)
		{
			state.Entity = state.Context.Footer();
			// With a result provider but no footer entity, the request must already be closed, or
			// code 80 is thrown. With an entity, awyi on the document must match whether the
			// entity has primary items.
			if (state.Entity == null)
			{
				if (!state.Request.IsClosed())
				{
					throw new CodecException2((short)80);
				}
			}
			else
			{
				if (ArrayHelper.awyi((IPacket)spreadsheet) != ((state.Entity.GetPrimaryItems() != null)))
				{
					throw new CodecException2((short)(80));
				}
				state.Entity = ArrayHelper.awyf(state.Entity, state.Request);
				ArrayHelper.awyf(spreadsheetExtra, state.Entity);
				if (EffectFormat.epkk.eplf(spreadsheetExtra.ainc()))
				{
					ArrayHelper.awyf(spreadsheetRestHandler.dkyy(), spreadsheetExtra.ainl());
					if (spreadsheet.Header().aifi(spreadsheetExtra.ainl()))
					{
						spreadsheetRestHandler.dkyy().Write();
					}
				}
				else
				{
					if (spreadsheet.Header().aifi(state.Entity.GetShortValues()))
					{
						spreadsheetRestHandler.dkyy().Write();
					}
				}
			}
		}
		spreadsheetRestHandler.dkyy().Flush3();
		if (state.Entity != null)
		{
			byte[] doc = SerializeEntity(state, state.Entity);
			spreadsheetRestHandler.dkyx(13, doc);
		}

		// Record 14 is always written, after the optional record 13. The reader then expects an
		// optional record 23, an optional record 11 and a required record 16, in that order.
		spreadsheetRestHandler.dkyx(14, ArrayHelper.awxy);
		readStatus = spreadsheetRestHandler.dkza();
		if (readStatus.dkzk() == 23)
		{
			ApplyBookmarks(state, readStatus.dkzl());
			readStatus = spreadsheetRestHandler.dkza();
		}
		else
		{
			// No record 23 came back, so the context's tag list is set to null.
			state.Context.Payload((System.Collections.Generic.IList<CachedImage>)null);
		}
		// Without an entity, a record 11 here is not consumed and makes the kind-16 check below
		// throw code 10. With an entity but no record 11, ContentEncryptor.dmml is applied unless
		// awyi holds, in which case code 10 is thrown.
		if (state.Entity == null)
		{
			state.Request.Clear();
		}
		else if (readStatus.dkzk() == 11)
		{
			LoadKeyInfo(state, readStatus.dkzl());
			readStatus = spreadsheetRestHandler.dkza();
		}
		else
		{
			if (ArrayHelper.awyi((IPacket)spreadsheet))
			{
				throw new CodecException2((short)(10));
			}
			ApplyKeyInfo(state, ContentEncryptor.dmml);
		}
		if (readStatus.dkzk() == 16)
		{
			WriteTrailer(state, readStatus.dkzl());
		}
		else
		{
			throw new CodecException2((short)(10));
		}
		spreadsheetExtra.aiks = ArrayHelper.awyf(spreadsheetRestHandler.dkyy());
		StreamHelper.dpuv(spreadsheet, state.Request);
		spreadsheetReader.CommitSession(ArrayHelper.awyn((IPacket)spreadsheet));
		// RequiresTrailer holds only with an entity, a body result that isn't dmmv, and a null or
		// closed request. In that case a kind-15 record is read, its data is applied, and the same
		// record is passed back to dkyx.
		if (RequiresTrailer(state))
		{
			readStatus = spreadsheetRestHandler.dkyz(15);
			byte[] oixSchema_1 = readStatus.dkzl();
			ApplyEncryption(state, oixSchema_1, spreadsheetRestHandler.dkyy());
			spreadsheetRestHandler.dkyz();
			spreadsheetRestHandler.dkyx(readStatus);
		}
		else
		{
			spreadsheetRestHandler.dkyz();
		}
		readStatus = null;
		// As in the early-return path, one digest value is taken before the record-20 write and
		// another after it, with the optional record 4 in between.
		spreadsheetExtra.ailu = ArrayHelper.awyf((IPacket)spreadsheet, spreadsheetRestHandler.dkyy(), false);
		this.VerifyDigest(spreadsheetRestHandler.dkyx(20), spreadsheetExtra.aine());
		if (state.WriteMeta)
		{
			StreamPayload xmlMap = state.Context.Meta();
			byte[] xmlMapData = SerializeOptions(state, xmlMap);
			spreadsheetRestHandler.dkyx(4, xmlMapData);
		}
		spreadsheetExtra.ailt = ArrayHelper.awyf((IPacket)spreadsheet, spreadsheetRestHandler.dkyy(), true);
		spreadsheetRestHandler.dkyx(20, spreadsheetExtra.aimz());
		spreadsheetRestHandler.dkzb();
		// state.Reader, KeyInfo and Key are replaced with values built from the body, header and
		// properties. The document is then bound to the context again with the new key.
		state.Reader = spreadsheetExtra.aina();
		state.KeyInfo = new bjt.bju().ajxi(spreadsheetExtra.aimb()).ajxi(spreadsheetExtra.aims()).ajxi(spreadsheetExtra.aimy()).ajxi(spreadsheet.Header().aifi(state.Reader)).ajxi(spreadsheetExtra.ainc()).ajxj(spreadsheetExtra.aind()).ajxi(spreadsheetExtra.aini()).ajxj(spreadsheetExtra.ainq()).ajxi(state.Properties).ajxi();
		state.Key = ArrayHelper.awyf(spreadsheetExtra.ainp(), state.KeyInfo);
		spreadsheetExtra.aikx = spreadsheetExtra.aine();
		spreadsheet.dqmq((IDocumentPart2)state.Context, state.Key);
		// Only Revision 1 turns on the second StartRenewal argument; WriteContext starts at 2.
		spreadsheetReader.StartRenewal(state.ChunkSource, state.Revision == 1);
		return new SocketStreamWrapper(spreadsheetReader, state.Context.HasData());
	}

	/// <summary>
	/// Each of these three serializers writes one object to a fresh MemoryStream and returns its
	/// bytes for a PartWriter record.
	/// </summary>
	protected byte[] SerializeEntity(SecureDocumentWriter.WriteContext state, KeyPayload ws)
	{
		System.IO.MemoryStream s = new System.IO.MemoryStream();
		{
			ws.Save(state.Document, s);
			return s.ToArray();
		}
	}

	protected byte[] SerializeDescriptor(SecureDocumentWriter.WriteContext state, TypedValueEnvelope docPart)
	{
		System.IO.MemoryStream target = new System.IO.MemoryStream();
		{
			docPart.WriteTo(target);
			return target.ToArray();
		}
	}

	protected byte[] SerializeOptions(SecureDocumentWriter.WriteContext state, StreamPayload data)
	{
		System.IO.MemoryStream s = new System.IO.MemoryStream();
		{
			data.WriteTo(s);
			return s.ToArray();
		}
	}

	internal byte[] BuildEncryptedBytes(SecureDocumentWriter.WriteContext state, PacketTransport bufferPool)
	{
		BodyBlock spreadsheetExtra;
		IExtendedRecord context = state.Context;
		bool hasSst;
		EffectFormat saveFormat;
		pul spreadsheet = state.Document;
		spreadsheetExtra = spreadsheet.Body();
		saveFormat = context.Info();
		// The context's format must be accepted by epkw for the document items, or code 80 is
		// thrown.
		if (!EffectFormat.epkw(spreadsheet.Items(), saveFormat))
		{
			throw new CodecException2((short)80);
		}
		spreadsheetExtra.ailp = saveFormat;
		hasSst = StreamHelper.dpuv(context.IsEnabled(), spreadsheet);
		spreadsheetExtra.aikr = hasSst;
		if (!saveFormat.eplf(EffectFormat.epky(context.Items())))
		{
			ArrayHelper.awyg(saveFormat, spreadsheetExtra.aink());
		}
		// The original metadata is captured here because state.Settings is set to null near the
		// end of this method.
		System.Collections.Generic.IDictionary<int, byte[]> originalProperties = state.Settings.GetMetadata();
		IEncryptionKey oixData = context.Payload(state.Settings.GetDigest());
		// Reusing the stored key state needs three things: TryAcceptState succeeds, saveFormat
		// accepts KeyInfo.ajwu(), and saveOnlyExistingProperties below equals KeyInfo.ajwr().
		bool oixSchemaTargetConnected = TryAcceptState(state, oixData);
		if (oixSchemaTargetConnected && (!saveFormat.eplf(state.KeyInfo.ajwu())))
		{
			oixSchemaTargetConnected = false;
		}
		bool saveOnlyExistingProperties;
		{
			saveOnlyExistingProperties = false;
		}
		// For a read-only context in an awyj format, existing metadata means only existing
		// properties are saved. Without that metadata, an empty context throws 40, and while reuse
		// is still on, 40 is also thrown if ajwr() holds or the context isn't dirty.
		if (ArrayHelper.awyj(saveFormat) && state.Context.IsReadOnly())
		{
			if (DictionaryFill.bkzp(originalProperties))
			{
				//write on existing document
				saveOnlyExistingProperties = true;
			}
			else
			{
				//write on new document
				if (state.Context.IsEmpty())
				{
					throw new CodecException2((short)40, StringTable2.Lookup(-2077824524));
				}
				if (oixSchemaTargetConnected)
				{
					if (state.KeyInfo.ajwr())
					{
						throw new CodecException2((short)40, StringTable2.Lookup(-2077824159));
					}
					else
					{
						if (!(state.Context.IsDirty()))
						{
							throw new CodecException2((short)40, StringTable2.Lookup(-2077824045));
						}
					}
				}
			}
		}
		if (oixSchemaTargetConnected && (saveOnlyExistingProperties != state.KeyInfo.ajwr()))
		{
			oixSchemaTargetConnected = false;
		}
		spreadsheetExtra.aikz = saveOnlyExistingProperties;
		// Without reuse, the old state is released and a new key is made from the context's
		// payload bytes, or from ArrayHelper.awxy when those are null.
		if (!oixSchemaTargetConnected)
		{
			ReleaseState(state);
			byte[] save = context.Payload();
			if (save == null)
			{
				save = ArrayHelper.awxy;
			}
			state.Key = ArrayHelper.awyf(save, (bjt)null);
		}
		spreadsheetExtra.aijz = oixSchemaTargetConnected;
		spreadsheetExtra.aikt = state.Key.GetSalt();
		context.Payload(state.Key);
		ArrayHelper.awyf((DataPayload)spreadsheet);
		// CheckCount derives the code page from the context version with 80 as its code. The code
		// page must pass awyf against the settings block sizes and against ainc(), or 80 is
		// thrown.
		int codePage = SignedPackage.CheckCount(context.Version(), (short)80);
		if (!(ArrayHelper.awyf(state.Settings.GetBlockSizes(), codePage)) || !(ArrayHelper.awyf(codePage, spreadsheetExtra.ainc())))
		{
			throw new CodecException2((short)80);
		}
		ArrayHelper.awyg(spreadsheetExtra, codePage);
		IDictionary<int, byte[]> properties;
		// With reuse, the properties come from KeyInfo.ajwx(); otherwise they come from
		// context.Blobs(). The result of bkxx becomes state.Properties and is handed to
		// context.Info.
		properties = oixSchemaTargetConnected ? state.KeyInfo.ajwx() : context.Blobs();
		state.Properties = DictionaryFill.bkxx(properties);
		context.Info(state.Properties);
		// When aimv() holds and property 65281 is missing, it is filled with
		// dpvv(ArrayHelper.awxy), the value that ApplySettings requires 65281 to match.
		if (spreadsheetExtra.aimv())
		{
			byte[] d = ArrayHelper.awyf(state.Properties, 65281);

			if (d == null)
			{
				state.Properties[65281] = StreamHelper.dpvv(ArrayHelper.awxy);
			}
		}
		if (spreadsheetExtra.aims())
		{
			DictionaryFill.bkyb(state.Properties);
		}
		else
		{
			state.Properties.Remove(23);
		}
		// An ipy holding the revision is added when a chunk source exists or Revision is 1;
		// ApplySettings sets both from a fetched ipy entry.
		if ((state.ChunkSource != null) || (state.Revision == 1))
		{
			DictionaryFill.bkxx(state.Properties, new ipy(state.Revision));
		}
		spreadsheetExtra.ailc = DictionaryFill.bkyh(state.Properties);
		spreadsheetExtra.aild = true;
		// For an epkk format, a 65281 entry in the new properties requires one in the original
		// metadata, or code 80 is thrown. The two entries are kept as ailv and ailw.
		if (EffectFormat.epkk.eplf(spreadsheetExtra.ainc()))
		{
			byte[] activeTableInfo = DictionaryFill.bkym(state.Properties);
			if (activeTableInfo != null)
			{
				byte[] activeTableInfoOriginal = DictionaryFill.bkym(originalProperties);
				if (activeTableInfoOriginal == null)
				{
					throw new CodecException2((short)(80));
				}
				spreadsheetExtra.ailv = activeTableInfoOriginal;
				spreadsheetExtra.ailw = activeTableInfo;
			}
		}
		if (state.Properties.Count > 0)
		{
			spreadsheetExtra.aiky = DictionaryFill.bkzo(state.Properties);
			spreadsheetExtra.aikc = ArrayHelper.awyf(oixSchemaTargetConnected ? (null) : (originalProperties), state.Properties, (short)80);
			spreadsheetExtra.ailb = DictionaryFill.bkzs(state.Properties);
			// Only without reuse: property 17 sets ailq to 2, otherwise property 5 sets it to 1,
			// and property 35 decides whether record 4 is written later.
			if (!oixSchemaTargetConnected)
			{
				if (ArrayHelper.awyf(state.Properties, 17, (short)80))
				{
					spreadsheetExtra.ailq = 2;
				}
				else
				{
					if (ArrayHelper.awyf(state.Properties, 5, (short)80))
					{
						spreadsheetExtra.ailq = 1;
					}
				}
				spreadsheetExtra.ailr = ArrayHelper.awyg(originalProperties, state.Properties, (short)80);
				spreadsheetExtra.ails = ArrayHelper.awyi(originalProperties, state.Properties, (short)80);
				state.WriteMeta = ArrayHelper.awyf(state.Properties, 35, (short)80);
			}
		}
		pgx shared = new pgx(saveFormat, spreadsheetExtra.aink(), spreadsheetExtra.ainp(), spreadsheetExtra.aimb(), state.Properties);
		// From here on state.Settings is null, so nothing after this method can read the settings.
		state.Settings = null;
		SignedPackage.ApplyFlag(bufferPool, spreadsheetExtra.ainb());
		System.IO.MemoryStream spreadsheetTarget = new System.IO.MemoryStream();
		shared.djao(spreadsheet, spreadsheetTarget);
		return spreadsheetTarget.ToArray();
	}

	protected void ReleaseState(SecureDocumentWriter.WriteContext state)
	{
		if (state.Reader != null)
		{
			state.Reader.Reset();
			state.Reader = null;
		}
		if (state.KeyInfo != null)
		{
			state.KeyInfo.ajwp();
			state.KeyInfo = null;
		}
		state.Key = null;
	}

	protected bool TryAcceptState(SecureDocumentWriter.WriteContext state, IEncryptionKey part)
	{
		// All three fields are cleared first and set together only on success, so after this call
		// they are either all set or all null.
		state.Key = null;
		state.KeyInfo = null;
		state.Reader = null;
		if (part == null || !part.IsValid())
		{
			return false;
		}
		bjt dataSources = part.GetKey();
		if (dataSources == null)
		{
			return false;
		}
		EffectFormat saveFormat = dataSources.ajwu();
		if (saveFormat == null || !(saveFormat.epla()))
		{
			return false;
		}
		// A key without ajwr() is accepted only for an awyj format.
		if ((!dataSources.ajwr()) && (!ArrayHelper.awyj(saveFormat)))
		{
			return false;
		}
		IByteReader server = ArrayHelper.awyf(state.Document.Header(), dataSources.ajwt());
		if (server == null)
		{
			return false;
		}
		state.Key = part;
		state.KeyInfo = dataSources;
		state.Reader = server;
		return true;
	}

	protected void Finish(SecureDocumentWriter.WriteContext state)
	{
		// The key is wiped before ReleaseState drops the reference to it.
		if (state.Key != null)
		{
			state.Key.Wipe();
		}
		this.ReleaseState(state);
	}

	protected void ApplyKeyInfo(SecureDocumentWriter.WriteContext state, ContentEncryptor resultsOixSchema)
	{
		// Both callers in WriteProtectedDocument reach this only with an entity set.
		if (state.Entity == null)
		{
			throw new CodecException2((short)80);
		}
		ArrayHelper.awyf((DataPayload)state.Document, resultsOixSchema, state.Request, state.Context);
	}

	protected void LoadKeyInfo(SecureDocumentWriter.WriteContext state, byte[] data)
	{
		// The record bytes are wrapped in a read-only stream. The read options get aimc() and the
		// context offset before ContentEncryptor.dmmq parses the stream.
		System.IO.MemoryStream s = new System.IO.MemoryStream(data, false);
		{
			ContentEncryptor.pxo resultsOixSchemaReadOptions = new ContentEncryptor.pxo();
			resultsOixSchemaReadOptions.dmna(state.Document.Body().aimc());
			resultsOixSchemaReadOptions.dmna(state.Context.Offset());
			ContentEncryptor resultsOixSchema = ContentEncryptor.dmmq(
				resultsOixSchemaReadOptions, state.Document, s, null);
			StreamHelper.dpvv(s);
			this.ApplyKeyInfo(state, resultsOixSchema);
		}
	}

	protected void ApplyEncryption(SecureDocumentWriter.WriteContext state, byte[] data, IStreamBuffer2 exportMode)
	{
		if (state.Entity == null)
		{
			throw new System.InvalidOperationException();
		}
		System.IO.MemoryStream s = new System.IO.MemoryStream(data, false);
		{
			pul spreadsheet = state.Document;
			EmbeddedObjectData connectionStrings = EmbeddedObjectData.Read(spreadsheet, s);
			StreamHelper.dpvv(s);
			ArrayHelper.awyf((DataPayload)spreadsheet, state.Entity, connectionStrings, exportMode);
		}
	}

	protected void LoadSettings(SecureDocumentWriter.WriteContext state, byte[] data)
	{
		System.IO.MemoryStream s = new System.IO.MemoryStream(data, false);
		{
			EncryptedPayload properties = EncryptedPayload.Read(s, System.IO.Stream.Null);
			this.ApplySettings(state, properties);
		}
	}

	protected void ApplySettings(SecureDocumentWriter.WriteContext state, EncryptedPayload properties)
	{
		state.Settings = properties;
		EffectFormat saveFormat = properties.GetHeader();
		int[] props = properties.GetBlockSizes();
		System.Collections.Generic.IDictionary<int, byte[]> fetched = properties.GetMetadata();
		IExtendedRecord context = state.Context;
		pul spreadsheet = state.Document;
		BodyBlock spreadsheetExtra = spreadsheet.Body();
		// The stored header must pass epla(), or code 47 is thrown. The import format must then
		// pass epkq.eplc, or code 70 is thrown.
		if (!(saveFormat.epla()))
		{
			throw new CodecException2((short)47);
		}
		spreadsheet.dqmr(saveFormat);
		spreadsheet.dqmq(DictionaryFill.bkzj(fetched));
		EffectFormat importFormat = saveFormat;
		// With no items on the document, epkk replaces the format when eple says so, and items are
		// made from it. Otherwise the format is derived from the existing items.
		if (spreadsheet.Items() == null)
		{
			if (importFormat.eple(EffectFormat.epkk))
			{
				importFormat = EffectFormat.epkk;
			}
			spreadsheet.dqmq(importFormat.epla(EffectFormat.epkj));
		}
		else
		{
			importFormat = EffectFormat.epky(spreadsheet.Items());
		}
		if (!(EffectFormat.epkq.eplc(importFormat)))
		{
			throw new CodecException2((short)70);
		}

		spreadsheet.dqmq(importFormat);
		context.Payload(spreadsheet.First());
		spreadsheetExtra.aikq = properties.GetSalt();
		context.Payload(ByteArrayHelper.achx(props, 0x5600));
		context.Payload(props);
		byte[] activeTableInfo = ArrayHelper.awyf(fetched, 65281);
		// aika is set when achx(props, 0xff) holds or when a 65281 entry exists. That entry must
		// equal dpvv(ArrayHelper.awxy), or code 40 is thrown.
		if (ByteArrayHelper.achx(props, 0xff))
		{
			spreadsheetExtra.aika = true;
		}
		if (activeTableInfo != null)
		{
			spreadsheetExtra.aika = true;
			if (!(ByteArrayHelper.achz(activeTableInfo, StreamHelper.dpvv(ArrayHelper.awxy))))
			{
				throw new CodecException2((short)40);
			}
		}
		((IDocumentPart2)context).Update(spreadsheetExtra.aimv());
		if (fetched != null)
		{
			DictionaryFill.bkyv(fetched);
			spreadsheetExtra.ailf = DictionaryFill.bkzc(fetched);
			if (ArrayHelper.awyk(importFormat))
			{
				ArrayHelper.awyf(spreadsheetExtra, fetched);
			}
			spreadsheetExtra.aili = DictionaryFill.bkzh(fetched);
			ipy fileSharingProperty = DictionaryFill.bkyp(fetched);
			// ChunkSource is taken from the context only when cbhq() is 1, while Revision is set
			// from context.Kind() whenever the ipy entry exists.
			if (fileSharingProperty != null)
			{
				if (1 == fileSharingProperty.cbhq())
				{
					state.ChunkSource = context.GetData();
				}
				state.Revision = (short)context.Kind();
			}
			context.Payload(fetched);
		}
	}

	protected void WriteTrailer(SecureDocumentWriter.WriteContext state, byte[] cellsBuffer)
	{
		System.IO.MemoryStream s = new System.IO.MemoryStream(cellsBuffer, false);
		{
			state.Request.Clear(s);
			StreamHelper.dpvv(s);
		}
	}

	protected void ApplyBookmarks(SecureDocumentWriter.WriteContext state, byte[] buffer)
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer, false);
		{
			System.Collections.Generic.IList<CachedImage> customProperties =
				StreamHelper.dpvx(stream);
			state.Context.Payload(customProperties);
		}
	}

	protected bool RequiresTrailer(SecureDocumentWriter.WriteContext state)
	{
		if (state.Entity == null)
		{
			return false;
		}
		ContentEncryptor results = state.Document.Body().aind();

		return ((results != null) && (!(results.dmmv())) && ((state.Request == null) || state.Request.IsClosed()));
	}

	// Внутреннее состояние.
	protected internal sealed class WriteContext
	{
		internal IExtendedRecord Context;
		internal pul Document;
		internal IEncryptionKey Key;
		internal bjt KeyInfo;
		internal IByteReader Reader;
		internal bjt.bju KeyInfoBuilder;
		/// <summary>
		/// Set by ApplySettings and cleared at the end of BuildEncryptedBytes.
		/// </summary>
		internal EncryptedPayload Settings;
		internal System.Collections.Generic.IDictionary<int, byte[]> Properties;
		internal bool WriteMeta;
		internal IRequest Request;
		internal IResultProvider ResultProvider;
		internal KeyPayload Entity;
		internal IChunkSource ChunkSource;
		/// <summary>
		/// 2 is the default. Only 1, set by ApplySettings from the context, turns on StartRenewal's
		/// flag and forces the ipy entry.
		/// </summary>
		internal short Revision = 2;
	}
}
