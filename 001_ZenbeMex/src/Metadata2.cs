/*
 * Pairs a ResourceKey2 identifier with a parameters node, given directly or as a two-element
 * ArgumentList, and converts back to a two-element ValueCollection2. From a list, element 0 goes
 * through ResourceKey2.eocj and element 1 is kept; any other count throws ArgumentException
 * carrying the count.
 */
using System;

internal sealed class Metadata2 : NodeBase2
{
   private readonly ResourceKey2 identifier;
   private readonly NodeBase2 parameters;

   private Metadata2(ArgumentList sequence)
   {
      int count = sequence.Count;
      if (count != 2)
         throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077921862));

      identifier = ResourceKey2.eocj(sequence[0]);
      parameters = sequence[1];
   }

   public Metadata2(ResourceKey2 identifier, NodeBase2 parameters)
   {
      // Both arguments are required; null throws ArgumentNullException.
      this.identifier = identifier ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077921865));
      this.parameters = parameters ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077921876));
   }

   /// <summary>
   /// Null gives null and an existing Metadata2 is returned unchanged; anything else goes through
   /// ArgumentList.FromObject and the count check.
   /// </summary>
   public static Metadata2 FromObject(object value)
   {
      if (value == null)
         return null;

      Metadata2 metadata = value as Metadata2;
      if (metadata != null)
         return metadata;

      return new Metadata2(ArgumentList.FromObject(value));
   }

   public static Metadata2 FromSource(SourceStream source, bool isExplicit)
   {
      return new Metadata2(ArgumentList.FromStream(source, isExplicit));
   }

   public static Metadata2 FromSourceLoose(SourceStream source, bool isExplicit)
   {
      return new Metadata2(ArgumentList.ReadFromStream(source, isExplicit));
   }

   public ResourceKey2 GetFirst()
   {
      return identifier;
   }

   public NodeBase2 GetSecond()
   {
      return parameters;
   }

   /// <summary>
   /// Returns the parameters' own sequence, whereas ToSequence wraps identifier and parameters
   /// together.
   /// </summary>
   public AsnObject GetSequence()
   {
      return parameters.ToSequence();
   }

   public override AsnObject ToSequence()
   {
      return new ValueCollection2(identifier, parameters);
   }
}
