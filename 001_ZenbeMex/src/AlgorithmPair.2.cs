/*
 * Holds a required algorithm identifier and optional parameters, and turns them into a two-item
 * encodable list. The static factories build an instance from an object or from a tagged source
 * through ValueList2.
 */
using System;

internal sealed partial class AlgorithmPair : DocumentHandleBase
{
  private readonly ObjectIdentifier algorithm;
  private readonly EncodableValue parameters;

  public AlgorithmPair(ObjectIdentifier algorithm, EncodableValue parameters)
  {
    // Only the algorithm is required; parameters may be null.
    this.algorithm = algorithm ?? throw new ArgumentNullException(StringTable.GetString(1245981316));
    this.parameters = parameters;
  }

  /// <summary>
  /// A null input gives null, and an existing AlgorithmPair is returned as is. Anything else is
  /// read through ValueList2.GetInstance.
  /// </summary>
  public static AlgorithmPair FromObject(object obj) => obj == null ? null : obj as AlgorithmPair ?? new AlgorithmPair(ValueList2.GetInstance(obj));

  public static AlgorithmPair FromTagged(ValueSource2 source, bool isExplicit) => new AlgorithmPair(ValueList2.GetInstance(source, isExplicit));

  public static AlgorithmPair FromTaggedStrict(ValueSource2 source, bool isExplicit) => new AlgorithmPair(ValueList2.GetTagged(source, isExplicit));

  public ObjectIdentifier GetAlgorithm() => this.algorithm;

  public EncodableValue GetParameters() => this.parameters;

  public override Asn1Object GetDataHandle()
  {
    ItemList items = new ItemList(2);
    items.Add((DocumentHandleBase) this.algorithm);
    // The parameters become the second item, under tag 0 with the flag set to true.
    items.AddTagged(true, 0, (DocumentHandleBase) this.parameters);
    return new ItemList2(items);
  }
}
