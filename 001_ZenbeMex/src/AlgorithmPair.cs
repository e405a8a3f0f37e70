/*
 * Holds an algorithm identifier (a RangeValue) and optional parameters, and converts them to and
 * from a one- or two-element ASN.1 sequence. FromObject and the two Source2 readers all pass
 * through Asn1Sequence helpers into the private sequence constructor. That constructor reads
 * element 0 as the algorithm and element 1, if present, as the parameters. ToAsn1Object writes
 * them back in the same order as a DerSequence.
 */
using System;

internal sealed class AlgorithmPair : Asn1Encodable
{
  private readonly RangeValue algorithm;
  private readonly ParameterSpec parameters;

  /// <summary>
  /// Only sequences of one or two elements are accepted; with one element, parameters stays null.
  /// </summary>
  private AlgorithmPair(Asn1Sequence sequence)
  {
    int count = sequence.Count;
    if (count < 1 || count > 2)
      throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1245988764));
    this.algorithm = RangeValue.FromObject((object) sequence[0]);
    if (sequence.Count <= 1)
      return;
    this.parameters = ParameterSpec.bcni((object) sequence[1]);
  }

  public AlgorithmPair(RangeValue algorithm)
    : this(algorithm, (ParameterSpec) null)
  {
  }

  public AlgorithmPair(RangeValue algorithm, ParameterSpec parameters)
  {
    this.algorithm = algorithm ?? throw new ArgumentNullException(StringTable.cgza(1245988745));
    this.parameters = parameters;
  }

  /// <summary>
  /// Null stays null and an existing instance is returned as is; any other object must convert
  /// through Asn1Sequence.brye.
  /// </summary>
  public static AlgorithmPair FromObject(object obj)
  {
    switch (obj)
    {
      case null:
        return (AlgorithmPair) null;
      case AlgorithmPair _:
        return (AlgorithmPair) obj;
      default:
        return new AlgorithmPair(Asn1Sequence.brye(obj));
    }
  }

  public static AlgorithmPair GetInstance(Source2 source, bool explicitly)
  {
    return new AlgorithmPair(Asn1Sequence.brye(source, explicitly));
  }

  public static AlgorithmPair GetOptional(Source2 source, bool explicitly)
  {
    return new AlgorithmPair(Asn1Sequence.bryf(source, explicitly));
  }

  public RangeValue GetAlgorithm()
  {
    return this.algorithm;
  }

  public ParameterSpec GetParameters()
  {
    return this.parameters;
  }

  /// <summary>
  /// The algorithm goes in through acer, while parameters, which may be null, goes in through acet.
  /// </summary>
  public override Asn1Object ToAsn1Object()
  {
    Asn1Vector vector = new Asn1Vector(2);
    vector.acer((Asn1Encodable) this.algorithm);
    vector.acet((Asn1Encodable) this.parameters);
    return (Asn1Object) new DerSequence(vector);
  }
}
