/*
 * Pairs a ResourceKey2 identifier with a parameters node, given directly or as a two-element
 * ArgumentList, and converts back to a two-element ValueCollection2. From a list, element 0 goes
 * through ResourceKey2.eocj and element 1 is kept as is; any other count throws ArgumentException
 * with the count in its message.
 */
using System;

internal sealed class DataRange : NodeBase2
{
   private readonly ResourceKey2 identifier;
   private readonly NodeBase2 parameters;

   private DataRange(ArgumentList sequence)
   {
      int count = sequence.Count;
      if (count != 2)
         throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077928107));

      identifier = ResourceKey2.eocj(sequence[0]);
      parameters = sequence[1];
   }

   /// <summary>
   /// Wraps the string in a new ResourceKey2 and defers to the constructor below, which rejects
   /// null for either field.
   /// </summary>
   public DataRange(string identifier, NodeBase2 parameters) : this(new ResourceKey2(identifier), parameters)
   {
   }

   public DataRange(ResourceKey2 identifier, NodeBase2 parameters)
   {
      this.identifier = identifier ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077928126));
      this.parameters = parameters ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077928065));
   }

   /// <summary>
   /// Null gives null and an existing DataRange is returned unchanged; anything else goes through
   /// ArgumentList.FromObject and the two-element check.
   /// </summary>
   public static DataRange FromObject(object value)
   {
      if (value == null)
         return null;

      DataRange range = value as DataRange;
      if (range != null)
         return range;

      return new DataRange(ArgumentList.FromObject(value));
   }

   public static DataRange FromSource(SourceStream source, bool isExplicit)
   {
      return new DataRange(ArgumentList.FromStream(source, isExplicit));
   }

   public static DataRange FromSourceLoose(SourceStream source, bool isExplicit)
   {
      return new DataRange(ArgumentList.ReadFromStream(source, isExplicit));
   }

   public ResourceKey2 GetFirst()
   {
      return identifier;
   }

   public NodeBase2 GetSecond()
   {
      return parameters;
   }

   public override AsnObject ToSequence()
   {
      return new ValueCollection2(identifier, parameters);
   }
}
