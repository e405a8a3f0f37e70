/// <summary>
/// Represents a serialized change applied to a TokenIndex. Each subclass applies itself, reports
/// its ListOperation kind and writes itself to a stream. ReadChange reads the kind tag and hands
/// the rest of the stream to the matching subclass constructor. Shared helpers check path and
/// attribute-name arguments. AddAttributeIndex and RemoveAttributeIndex keep each group's token-id
/// list sorted ascending with no duplicates.
/// </summary>
internal abstract class AttributeChange
{
    public abstract void ApplyTo(TokenIndex index);

    internal abstract ListOperation GetChangeType();

    internal abstract void WriteTo(System.IO.Stream stream);

    /// <summary>
    /// Both null and empty paths throw ArgumentNullException, so callers cannot tell the two cases
    /// apart by exception type.
    /// </summary>
    protected static void ValidatePath(string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        throw new System.ArgumentNullException("path", "The argument cannot be null or empty.");
      }
    }

    protected static void ValidatePaths(string[] paths)
    {
      if (paths == null)
      {
        throw new System.ArgumentNullException("paths", "The argument cannot be null.");
      }
      for (int i = 0; i < paths.Length; i++)
      {
        AttributeChange.ValidatePath(paths[i]);
      }
    }

    /// <summary>
    /// A null or zero-length array throws ArgumentException, while a null or empty element inside
    /// it throws ArgumentNullException.
    /// </summary>
    protected static void ValidateAttributeNames(string[] attributes)
    {
      if (attributes == null || attributes.Length == 0)
      {
        throw new System.ArgumentException("The number of attributes must be greater than 0.");
      }
      for (int i = 0; i < attributes.Length; i++)
      {
        if (string.IsNullOrEmpty(attributes[i]))
        {
          throw new System.ArgumentNullException("attributes", "The attribute name cannot be null or empty.");
        }
      }
    }

    /// <summary>
    /// A token not seen before gets an id equal to the current token count before it is appended,
    /// so Tokens()[id] is that token and ids follow first-use order.
    /// </summary>
    public static void AddAttributeIndex(TokenIndex index, int group, string token)
    {
      int tokenId;
      if (index.TokenIds().ContainsKey(token))
      {
        tokenId = index.TokenIds()[token];
      }
      else
      {
        tokenId = index.Tokens().Count;
        index.Tokens().Add(token);
        index.TokenIds().Add(token, tokenId);
      }
      System.Collections.Generic.List<int> list;
      if (index.Groups().ContainsKey(group))
      {
        list = index.Groups()[group];
      }
      else
      {
        list = new System.Collections.Generic.List<int>();
        index.Groups().Add(group, list);
      }
      // The scan keeps the list ascending. With list [1,4,7] and tokenId 5, the loop stops at 7
      // and inserts there, giving [1,4,5,7]. With tokenId 4 it finds the equal entry and returns
      // unchanged, so ids are never duplicated.
      for (int j = 0; j < list.Count; j++)
      {
        int num = list[j];
        if (num >= tokenId)
        {
          if (num > tokenId)
          {
            list.Insert(j, tokenId);
          }
          return;
        }
      }
      // This is reached when the list is empty or every entry is smaller than tokenId.
      list.Add(tokenId);
    }

    /// <summary>
    /// An unknown token or group returns without any change, and the token itself always stays in
    /// Tokens and TokenIds.
    /// </summary>
    protected static void RemoveAttributeIndex(TokenIndex index, int group, string token)
    {
      int key;
      if (index.TokenIds().ContainsKey(token))
      {
        key = index.TokenIds()[token];
      }
      else
      {
        return;
      }
      System.Collections.Generic.List<int> list;
      if (index.Groups().ContainsKey(group))
      {
        list = index.Groups()[group];
      }
      else
      {
        return;
      }
      for (int i = 0; i < list.Count; i++)
      {
        int num = list[i];
        // Because the list is sorted, the first entry at or above the key decides the outcome: it
        // is removed only if equal, and the scan stops either way.
        if (num >= key)
        {
          if (num == key)
          {
            list.RemoveAt(i);
          }
          break;
        }
      }
      // A group whose last id was removed is dropped, so Groups never keeps empty lists;
      // AddAttributeIndex recreates them on demand.
      if (list.Count == 0)
      {
        index.Groups().Remove(group);
      }
    }

    internal static AttributeChange ReadChange(System.IO.Stream stream)
    {
      // The kind tag is read first, and the chosen constructor continues reading its own fields
      // from the same stream position.
      ListOperation changeType = (ListOperation)BinarySerializer.ReadVarInt(stream);
      switch (changeType)
      {
          default:
          break;
          case ListOperation.Add:
          return new KeyedStringListOperation(stream);
          case ListOperation.AddRange:
          return new PathsAttributeChange(stream);
          case ListOperation.AddToAll:
          return new StringValueList(stream);
          case ListOperation.Clear:
          return new ProcessorBase4(stream);
          case ListOperation.Remove:
          return new NamedStringList(stream);
          case ListOperation.RemoveAll:
          return new RemoveAllChange(stream);
          case ListOperation.RemoveFromAll:
          return new StringArrayValue(stream);
          case ListOperation.RemoveRange:
          return new RemovePathsAttributeChange(stream);
          case ListOperation.RemoveRangeAll:
          return new RemoveAllPathsChange(stream);
      }
      // Tags matching no case fall through the default branch to this exception.
      throw new System.NotSupportedException("The attribute change type is not supported: " + changeType.ToString());
    }
}
