/*
 * Assembles a signed attribute structure: a SignedDataBuilder collects content entries and a
 * DiffBuilder collects keyed attributes, each with a flag, until Finish merges them. Finish takes
 * a Binding from the holder's state and builds the content. It derives a CategoryFilter from the
 * holder and that content, and returns the three wrapped as a DocumentSignature. FinishWithDelta
 * first records a source binding and filter under the two reserved annotation keys, then calls
 * Finish. Reset replaces the content builder and clears the attributes so one instance can be
 * reused.
 */
using System;
using System.Collections.Generic;

internal sealed class AttributeBuilder2
{
  private readonly DiffBuilder attributes = new DiffBuilder();
  private SignedDataBuilder builder;

  public AttributeBuilder2()
  {
    this.builder = new SignedDataBuilder();
  }

  public AttributeBuilder2(DocumentSignature signature)
    : this(signature.GetSource())
  {
  }

  /// <summary>
  /// Copies the first three parts and every signer encoding of an existing item. It then copies its
  /// annotation entries except those under PrimaryKey and SecondaryKey, so those two can be set
  /// afresh by FinishWithDelta.
  /// </summary>
  public AttributeBuilder2(TrailingItem item)
  {
    this.builder = new SignedDataBuilder();
    this.builder.Add(item.GetFirstPart());
    this.builder.Add(item.GetSecondPart());
    this.builder.AddExtra(item.GetThirdPart());
    this.AddAll(new DocumentSignature(item));
    Annotation2 annotation = item.GetContent().GetAttributes();
    // An item without attributes leaves the attribute builder empty, and Finish then adds no
    // attribute block for it.
    if (annotation == null)
      return;
    foreach (ItemKey2 key in (IEnumerable<ItemKey2>) annotation.GetKeys())
    {
      if (!Annotation2.PrimaryKey.Matches((Asn1Object) key) && !Annotation2.SecondaryKey.Matches((Asn1Object) key))
      {
        CacheKey attribute = annotation.Get(key);
        this.attributes.Add(key, attribute.isInverted, attribute.GetTarget().GetValue());
      }
    }
  }

  public void Reset()
  {
    this.builder = new SignedDataBuilder();
    this.attributes.Clear();
  }

  public void AddEntry(ExpressionNode entry)
  {
    this.builder.Add(entry);
  }

  public void AddDate(DateTime time)
  {
    this.builder.Add((ExpressionNode) new DateValue(time));
  }

  public void AddFlaggedDate(DateTime time)
  {
    this.builder.AddExtra((Catalog) new DateValue(time));
  }

  public void AddDated(BigNumber2 number, DateTime time, int index)
  {
    this.builder.Add(new IntegerValue(number), (Catalog) new DateValue(time), index);
  }

  public void AddDatedRange(BigNumber2 number, DateTime time, int index, DateTime until)
  {
    this.builder.Add(new IntegerValue(number), (Catalog) new DateValue(time), index, (Catalog) TimeValueFactory.Create(until));
  }

  public void AddDatedAttributes(BigNumber2 number, DateTime time, Annotation2 annotation)
  {
    this.builder.Add(new IntegerValue(number), (Catalog) new DateValue(time), annotation);
  }

  /// <summary>
  /// Throws on a null signature but treats a null signer set as nothing to add; each signer's
  /// encoding is appended to the content as a ValueList2.
  /// </summary>
  public void AddAll(DocumentSignature signature)
  {
    if (signature == null)
      throw new ArgumentNullException(StringTable.GetString(1246203580));
    ISet<SignerEntry> signers = signature.GetSignatures();
    if (signers == null)
      return;
    foreach (SignerEntry signer in (IEnumerable<SignerEntry>) signers)
      this.builder.Add(ValueList2.FromObject((object) signer.GetEncoded()));
  }

  public void AddNamed(string name, bool critical, DocumentHandleBase value)
  {
    this.attributes.Add(new ItemKey2(name), critical, value);
  }

  public void AddNamedKey(ItemKey2 key, bool critical, DocumentHandleBase value)
  {
    this.attributes.Add(key, critical, value);
  }

  public void AddNamedBytes(string name, bool critical, byte[] value)
  {
    this.attributes.Add(new ItemKey2(name), critical, (DocumentHandleBase) BinaryValue.FromBytesChecked(value));
  }

  public void AddNamedKeyBytes(ItemKey2 key, bool critical, byte[] value)
  {
    this.attributes.Add(key, critical, (DocumentHandleBase) BinaryValue.FromBytesChecked(value));
  }

  public DocumentSignature Finish(ISourceHolder holder)
  {
    Binding binding = (Binding) holder.GetState();
    this.builder.Add(binding);
    // An empty attribute set is left out of the content entirely rather than added as an empty
    // block.
    if (!this.attributes.IsEmpty())
      this.builder.Add(this.attributes.Build());
    SignedAttributeSet content = this.builder.Build();
    // The filter is derived after the content is built, so it covers the binding and any
    // attributes just added.
    CategoryFilter filter = LookupHelpers.ToDescriptorFromIgo(holder, (DocumentHandleBase) content);
    return new DocumentSignature(TrailingItem.FromObject((object) new ItemList2(new DocumentHandleBase[3]
    {
      (DocumentHandleBase) content,
      (DocumentHandleBase) binding,
      (DocumentHandleBase) filter
    })));
  }

  public DocumentSignature FinishWithDelta(ISourceHolder dest, bool copy, ISourceHolder src)
  {
    this.builder.Add((Binding) null);
    Binding binding = (Binding) src.GetState();
    this.attributes.Add(Annotation2.PrimaryKey, copy, (DocumentHandleBase) binding);
    this.builder.Add(this.attributes.Build());
    // The filter is computed from the content as it stands now, which holds the PrimaryKey
    // attribute but not yet the SecondaryKey one. Finish later adds dest's binding and builds the
    // attributes again, this time including the filter.
    CategoryFilter filter = LookupHelpers.ToDescriptorFromIgo(src, (DocumentHandleBase) this.builder.GetContent());
    this.attributes.Add(Annotation2.SecondaryKey, copy, (DocumentHandleBase) filter);
    return this.Finish(dest);
  }

  public IEnumerable<string> GetNames()
  {
    return LookupHelpers.GetSupportedNames();
  }
}
