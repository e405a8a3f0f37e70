using System;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Options;
using GalnoRas.Search.Scaling;
using GalnoRas.Search.Scaling.Events;

/// <summary>
/// Runs at most one job of each kind against the index shards and routes shard replies back either
/// to the running job or to a blocked request, matched by session id.
/// </summary>
sealed class IndexingNode : NodeContext
{
	readonly Indexer indexer;
	readonly NodeEventHub eventHub;
	readonly FileIndexCache fileIndexCache;
	readonly SessionRegistry sessionRegistry;
	readonly LockedStringSet lockedKeys;
	readonly Random random = new Random();
	
	// Workers
	IndexingOperation indexing;
	/// <summary>
	/// Each worker field is non-null only while its job runs. The Continue* methods use ?. so a
	/// reply that arrives when no job of that kind is running is dropped.
	/// </summary>
	IndexingSession fileIndexing;
	ShardDeleter deleting;
	ShardOptimizer optimizing;
	ShardAttributeUpdater changingAttributes;
	ShardSynchronizer synchronizing;
	
	internal IndexingNode(int nodeIndex, string name, SearchNetworkNode node)
		: base(nodeIndex, name, node)
	{
		indexer = new Indexer(this);
		eventHub = node.Events;
		fileIndexCache = new FileIndexCache(GetDirectory(), GetRouter());
		sessionRegistry = new SessionRegistry();
		lockedKeys = new LockedStringSet();
	}
	
	internal override void Initialize()
	{
	}
	
	internal override void Shutdown()
	{
		ErrorLogger logger = new ErrorLogger(GetTransport(), GetNode().NodeIndex, 0);
		fileIndexCache.Initialize(logger);
	}
	
	public Indexer GetIndexer()
	{
		return indexer;
	}
	
	/// <summary>
	/// Passwords are paired with documents by position. The status goes to Indexing here and back
	/// to Ready only in Indexing_Finished.
	/// </summary>
	public void IndexDocuments(Document[] documents, string[] passwords, IndexingOptions options)
	{
		ArgumentGuard3.NotNull(documents, "documents");
		ArgumentGuard3.NotNull(passwords, "passwords");
		ArgumentGuard3.NotNull(options, "options");

		if (documents.Length != passwords.Length)
			throw new ArgumentException("The password array must be the same length as the document array.", "passwords");

		GetEvents().SetStatus(SearchNetworkStatus.Indexing);
		indexing = new IndexingOperation(
			GetDirectory(),
			GetNodeIndex(),
			GetQueue(),
			random,
			eventHub,
			GetLogger(),
			GetWorkers(),
			GetSession(),
			GetIdMap(),
			GetDiagnostics(),
			sessionRegistry,
			lockedKeys,
			fileIndexCache,
			GetHealth(),
			GetRouter(),
			documents,
			passwords,
			options);
		indexing.AddCompletedHandler(new Action(Indexing_Finished));
		indexing.Start();
	}
	
	public void IndexExtractedData(ExtractedData[] data, IndexingOptions options)
	{
		ArgumentGuard3.NotNull(data, "data");
		ArgumentGuard3.NotNull(options, "options");

		GetEvents().SetStatus(SearchNetworkStatus.Indexing);
		fileIndexing = new IndexingSession(
			GetDirectory(),
			GetNodeIndex(),
			GetQueue(),
			random,
			eventHub,
			GetLogger(),
			GetSession(),
			GetIdMap(),
			GetDiagnostics(),
			sessionRegistry,
			lockedKeys,
			fileIndexCache,
			GetRouter(),
			data,
			options);
		fileIndexing.AddChangeListener(new Action(FileIndexing_Finished));
		fileIndexing.Start();
	}
	
	public void DeleteDocuments(string[] documentKeys, DeleteOptions options)
	{
		ArgumentGuard3.NotNull(documentKeys, "documentKeys");
		ArgumentGuard3.NotNull(options, "options");

		GetEvents().SetStatus(SearchNetworkStatus.Deleting);
		deleting = new ShardDeleter(
			GetNodeIndex(),
			eventHub,
			GetLogger(),
			sessionRegistry,
			lockedKeys,
			fileIndexCache,
			GetSession(),
			GetIdMap(),
			GetDiagnostics(),
			documentKeys,
			options);
		deleting.AddCompleted(new Action(Deleting_Finished));
		deleting.DeleteDocuments();
	}
	
	public void Optimize(OptimizeOptions options)
	{
		ArgumentGuard3.NotNull(options, "options");

		GetEvents().SetStatus(SearchNetworkStatus.Optimizing);
		optimizing = new ShardOptimizer(
			GetNodeIndex(),
			eventHub,
			GetLogger(),
			sessionRegistry,
			lockedKeys,
			GetSession(),
			GetRouter(),
			GetIdMap(),
			GetDiagnostics(),
			options);
		optimizing.AddCompletedHandler(new Action(Optimizing_Finished));
		optimizing.Start();
	}
	
	public void Synchronize(SynchronizeOptions options)
	{
		ArgumentGuard3.NotNull(options, "options");

		GetEvents().SetStatus(SearchNetworkStatus.Synchronizing);
		synchronizing = new ShardSynchronizer(
			GetNodeIndex(),
			eventHub,
			GetLogger(),
			sessionRegistry,
			lockedKeys,
			fileIndexCache,
			GetSession(),
			GetRouter(),
			GetIdMap(),
			GetDiagnostics(),
			options);
		synchronizing.AddCallback(new Action(Synchronizing_Finished));
		synchronizing.StartSynchronization();
	}
	
	public void ChangeAttributes(AttributeChangeBatch batch, ChangeAttributesOptions options)
	{
		ArgumentGuard3.NotNull(batch, "batch");
		ArgumentGuard3.NotNull(options, "options");

		GetEvents().SetStatus(SearchNetworkStatus.ChangingAttributes);
		changingAttributes = new ShardAttributeUpdater(
			GetNodeIndex(),
			eventHub,
			GetLogger(),
			sessionRegistry,
			lockedKeys,
			GetSession(),
			GetRouter(),
			GetIdMap(),
			GetDiagnostics(),
			batch,
			options);
		changingAttributes.AddCompletedHandler(new Action(ChangingAttributes_Finished));
		changingAttributes.OpenShards();
	}
	
	/// <summary>
	/// Blocks the caller until the shard replies. ApplyIndexChange removes the session by id and
	/// sets its result, which releases WaitForResult.
	/// </summary>
	public string[] GetDocumentTerms(string documentKey)
	{
		ArgumentGuard3.NotNull(documentKey, "documentKey");

		OperationHandle handle = sessionRegistry.CreateSession();
		// The cache supplies the shard that holds this document. Its number is used both as the
		// target index and as the key into the id map.
		int indexNumber = fileIndexCache.GetId(documentKey);
		ResourceEntry request = new ResourceEntry(
			GetIdMap()[GetNodeIndex()],
			GetNodeIndex(),
			GetIdMap()[indexNumber],
			indexNumber,
			handle.GetId(),
			documentKey);
		GetDiagnostics().Send(request);
		// A reply for this session is expected to be a GuidNamesRecord; any other type throws
		// InvalidCastException.
		return ((GuidNamesRecord)handle.WaitForResult()).GetNames();
	}
	
	public DictionaryBase GetDictionary(DictionaryType type, int indexNumber)
	{
		OperationHandle handle = sessionRegistry.CreateSession();
		SearchDictionary request = new SearchDictionary(
			GetIdMap()[GetNodeIndex()],
			GetNodeIndex(),
			GetIdMap()[indexNumber],
			indexNumber,
			handle.GetId(),
			type);
		GetDiagnostics().Send(request);
		// The reply arrives through ApplyDictionaryChange as an IdentifiedBlock whose payload is
		// the serialized dictionary.
		IdentifiedBlock response = (IdentifiedBlock)handle.WaitForResult();
		return DictionaryBase.CreateFromBytes(type, response.GetPayload());
	}
	
	public void SaveDictionary(DictionaryBase dictionary, int indexNumber)
	{
		ArgumentGuard3.NotNull(dictionary, "dictionary");

		byte[] data = dictionary.ToBytes();
		OperationHandle handle = sessionRegistry.CreateSession();
		DictionaryEntry2 request = new DictionaryEntry2(
			GetIdMap()[GetNodeIndex()],
			GetNodeIndex(),
			GetIdMap()[indexNumber],
			indexNumber,
			handle.GetId(),
			dictionary.DictionaryType,
			data);
		GetDiagnostics().Send(request);
		handle.WaitForResult();
	}
	
	public void SaveDictionaryToAllIndexes(DictionaryBase dictionary)
	{
		ArgumentGuard3.NotNull(dictionary, "dictionary");

		// The dictionary is serialized once, and the same byte array goes to every shard.
		byte[] data = dictionary.ToBytes();
		// Slot i holds the handle for shard i. All requests are sent before any wait, so the
		// shards work concurrently, and WaitAll returns only after each one has answered.
		OperationHandle[] handles = new OperationHandle[GetRouter().GetShards().GetCount()];
		for (int i = 0; i < GetRouter().GetShards().GetCount(); ++i)
		{
			int indexNumber = GetRouter().GetShards().GetShard(i).GetNumber();
			OperationHandle handle = sessionRegistry.CreateSession();
			handles[i] = handle;
			DictionaryEntry2 request = new DictionaryEntry2(
				GetIdMap()[GetNodeIndex()],
				GetNodeIndex(),
				GetIdMap()[indexNumber],
				indexNumber,
				handle.GetId(),
				dictionary.DictionaryType,
				data);
			GetDiagnostics().Send(request);
		}
		OperationHandle.WaitAll(handles);
	}
	
	public void ReindexAll()
	{
		OperationHandle[] handles = new OperationHandle[GetRouter().GetShards().GetCount()];
		for (int i = 0; i < GetRouter().GetShards().GetCount(); ++i)
		{
			int indexNumber = GetRouter().GetShards().GetShard(i).GetNumber();
			OperationHandle handle = sessionRegistry.CreateSession();
			handles[i] = handle;
			IndexRebuildRequest request = new IndexRebuildRequest(
				GetIdMap()[GetNodeIndex()],
				GetNodeIndex(),
				GetIdMap()[indexNumber],
				indexNumber,
				handle.GetId());
			GetDiagnostics().Send(request);
		}
		OperationHandle.WaitAll(handles);
		// This runs only after every shard has answered the rebuild, so the cache is never cleared
		// while a rebuild is still pending.
		fileIndexCache.Reset();
	}
	
	// Worker messages
	
	internal void ApplyAttributeChange(IdentifiedStream message)
	{
		// RemoveSession unregisters the id and SetResult wakes the thread blocked in WaitForResult
		// for that id.
		sessionRegistry.RemoveSession(message.GetId()).SetResult(message);
	}
	
	internal void ContinueSynchronize(IdentifiedRecord message)
	{
		synchronizing?.OnShardEvent(message);
	}
	
	internal void ApplyDocumentChange(DocumentChange message)
	{
		sessionRegistry.RemoveSession(message.GetId()).SetResult(message);
	}
	
	internal void ApplyDictionaryChange(IdentifiedBlock message)
	{
		sessionRegistry.RemoveSession(message.GetIdentifier()).SetResult(message);
	}
	
	internal void ApplyIndexChange(GuidNamesRecord message)
	{
		sessionRegistry.RemoveSession(message.GetRecordId()).SetResult(message);
	}
	
	internal void ContinueChangeAttributes(AttributeUpdate message)
	{
		changingAttributes?.HandleShardRemoved(message);
	}
	
	internal void ContinueOptimize(DocumentEntry message)
	{
		optimizing?.Process(message);
	}
	
	internal void ContinueDelete(ShapeMetadataRecord message)
	{
		deleting?.ProcessDeletion(message);
	}
	
	internal void ContinueIndexing(SearchIndexRecord message)
	{
		indexing?.Process(message);
	}
	
	internal void ContinueExtractedIndexing(ArchiveHeader message)
	{
		indexing?.Process(message);
		fileIndexing?.OnOperationCompleted(message);
	}
	
	/// <summary>
	/// This message kind is shared, so it fans out to every running job; workers that are null are
	/// skipped.
	/// </summary>
	internal void ContinueAllOperations(FileMetadataRecord message)
	{
		indexing?.Process(message);
		synchronizing?.RemoveStaleShards(message);
		optimizing?.Process(message);
		changingAttributes?.ApplyAttributes(message);
		fileIndexing?.Forward(message);
	}
	
	// Worker methods
	
	void Indexing_Finished()
	{
		// A new delegate for the same method on the same instance compares equal, so this removes
		// the handler added at start. The field is cleared before the status returns to Ready.
		indexing.RemoveCompletedHandler(new Action(Indexing_Finished));
		indexing.Dispose();
		indexing = null;
		GetEvents().SetStatus(SearchNetworkStatus.Ready);
	}
	
	void FileIndexing_Finished()
	{
		fileIndexing.RemoveChangeListener(new Action(FileIndexing_Finished));
		fileIndexing.Release();
		fileIndexing = null;
		GetEvents().SetStatus(SearchNetworkStatus.Ready);
	}
	
	void Deleting_Finished()
	{
		deleting.RemoveCompleted(new Action(Deleting_Finished));
		deleting.Dispose();
		deleting = null;
		GetEvents().SetStatus(SearchNetworkStatus.Ready);
	}
	
	void Optimizing_Finished()
	{
		optimizing.RemoveCompletedHandler(new Action(Optimizing_Finished));
		optimizing.Dispose();
		optimizing = null;
		GetEvents().SetStatus(SearchNetworkStatus.Ready);
	}
	
	void ChangingAttributes_Finished()
	{
		changingAttributes.RemoveCompletedHandler(new Action(ChangingAttributes_Finished));
		changingAttributes.Dispose();
		changingAttributes = null;
		GetEvents().SetStatus(SearchNetworkStatus.Ready);
	}
	
	void Synchronizing_Finished()
	{
		synchronizing.RemoveCallback(new Action(Synchronizing_Finished));
		synchronizing.Dispose();
		synchronizing = null;
		GetEvents().SetStatus(SearchNetworkStatus.Ready);
	}
}
