/*
 * Creates mesh elements by looking up a factory delegate in a static table keyed by a long that
 * ContentBlock derives from a row. Subclasses fill the table in Initialize through
 * RegisterFactory. The table is static, so all instances and subclasses share it, and the first
 * registration for a key wins.
 */
using System;
using System.Collections.Generic;

internal abstract partial class EntityFactoryRegistry : IContextFactory
{
	protected static FactoryDelegate defaultFactory;

	protected abstract void Initialize();

	protected static IDictionary<long, FactoryDelegate> factories = new Dictionary<long, FactoryDelegate>();

	public IMeshElement __neab031d710dcd6325c968cd7(int entityType, ContextScope boundaryRowEntity, ContextScope sourceBoundaryRowEntity, IStringLookup reader, ILayerStore _objects, IMetadataReader doc)
	{
		// Returns null when no factory matches the key read from the row; defaultFactory is not
		// used here.
		if (factories.TryGetValue(ContentBlock.ReadKey(boundaryRowEntity, reader), out var value))
		{
			return value(entityType, boundaryRowEntity, sourceBoundaryRowEntity, reader, _objects, doc);
		}
		return null;
	}

	private static T CreateEntity<T>(int type, ContextScope boundaryRowEntity, ContextScope sourceBoundaryRowEntity, IStringLookup reader, ILayerStore _objects, IMetadataReader doc) where T : class, IMeshElement, new()
	{
		T val = new T();
		// The element is stored under its type before it reads its own fields, so the store
		// already holds it while it is being filled.
		_objects.Store(type, val);
		val.__neab031d710dcd6325c968cd7(type, boundaryRowEntity, sourceBoundaryRowEntity, reader, _objects, doc);
		return val;
	}

	protected void RegisterFactory(int type, int class2, Type entityType)
	{
		if (!factories.ContainsKey(ContentBlock.MakeKey(type, class2)))
		{
			factories.Add(ContentBlock.MakeKey(type, class2), erhg(entityType));
		}
	}

	protected delegate IMeshElement FactoryDelegate(int entityType, ContextScope boundaryRowEntity, ContextScope sourceBoundaryRowEntity, IStringLookup reader, ILayerStore _objects, IMetadataReader doc);
}
