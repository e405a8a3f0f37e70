/*
 * Holds ten readonly fields and turns them into an ordered Asn1Object through GetDataHandle.
 * Instances come from the constructor or from static factories that first convert a source through
 * ValueList2. Getters return the stored references as they are. GetDataHandle emits the fields in
 * declaration order, adds policy only when a check passes, and passes provider and annotation with
 * distinct numbers.
 */
using System;

internal sealed partial class ContextNode : DocumentHandleBase
{
	public ContextNode(ItemKey2 scope, TypedPair resolver, IntegerValue label, Catalog catalog, KeyTriple metadata, OperandDoubleAdapter policy, IntegerValue tail, GeneralName provider, Annotation2 annotation)
	{
		// The tag is never taken from the caller: every node built by this constructor starts with
		// IntegerValue.dbxb.
		this.tag = IntegerValue.dbxb;
		// Scope, resolver, label and catalog are required, and a null for any of them throws
		// ArgumentNullException before the node exists.
		this.scope = (scope ?? throw new ArgumentNullException(StringTable.cgza(1246093212)));
		this.resolver = (resolver ?? throw new ArgumentNullException(StringTable.cgza(1246093193)));
		this.label = (label ?? throw new ArgumentNullException(StringTable.cgza(1246093190)));
		this.catalog = (catalog ?? throw new ArgumentNullException(StringTable.cgza(1246093171)));
		this.metadata = metadata;
		// A null policy is replaced by OperandDoubleAdapter.ebdk, while metadata, tail, provider
		// and annotation are stored as given, null included.
		this.policy = (policy ?? OperandDoubleAdapter.ebdk);
		this.tail = tail;
		this.provider = provider;
		this.annotation = annotation;
	}

	/// <summary>
	/// Null gives null, and an existing ContextNode comes back as the same instance; anything else
	/// is first converted with ValueList2.brye.
	/// </summary>
	public static ContextNode Wrap(object source)
	{
		if (source == null)
		{
			return null;
		}
		ContextNode node = source as ContextNode;
		if (node != null)
		{
			return node;
		}
		return new ContextNode(ValueList2.brye(source));
	}

	public static ContextNode CreateFromSource(ValueSource2 source, bool explicitTagging)
	{
		return new ContextNode(ValueList2.brye(source, explicitTagging));
	}

	public static ContextNode CreateFromSourceStrict(ValueSource2 source, bool explicitTagging)
	{
		return new ContextNode(ValueList2.bryf(source, explicitTagging));
	}

	public IntegerValue GetTag()
	{
		return this.tag;
	}

	public TypedPair GetResolver()
	{
		return this.resolver;
	}

	public ItemKey2 GetScope()
	{
		return this.scope;
	}

	public IntegerValue GetLabel()
	{
		return this.label;
	}

	public KeyTriple GetMetadata()
	{
		return this.metadata;
	}

	public Catalog GetCatalog()
	{
		return this.catalog;
	}

	public OperandDoubleAdapter GetPolicy()
	{
		return this.policy;
	}

	public IntegerValue GetTail()
	{
		return this.tail;
	}

	public GeneralName GetProvider()
	{
		return this.provider;
	}

	public Annotation2 GetAnnotation()
	{
		return this.annotation;
	}

	public override Asn1Object GetDataHandle()
	{
		ItemList items = new ItemList(10);
		items.acer(new DocumentHandleBase[]
		{
			this.tag,
			this.scope,
			this.resolver,
			this.label,
			this.catalog
		});
		items.acet(this.metadata);
		// Policy is written only when its ebdn() check is true, while the other fields go through
		// acer or acet unconditionally.
		if (this.policy.ebdn())
		{
			items.acer(this.policy);
		}
		items.acet(this.tail);
		items.acer(true, 0, this.provider);
		items.acer(false, 1, this.annotation);
		return new ItemList2(items);
	}

	private readonly IntegerValue tag;

	private readonly ItemKey2 scope;

	private readonly TypedPair resolver;

	private readonly IntegerValue label;

	private readonly Catalog catalog;

	private readonly KeyTriple metadata;

	private readonly OperandDoubleAdapter policy;

	private readonly IntegerValue tail;

	private readonly GeneralName provider;

	private readonly Annotation2 annotation;
}
