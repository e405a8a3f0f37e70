/*
 * Keeps a text in CharData with one attribute dictionary per character in TableList and one run
 * marker per character in CharTable, and uses CurrentIndex as a cursor shared by navigation and
 * the char getters. SetAttributeRange writes one key's values across a range and adjusts the
 * markers at its edges. The Find*AttributeChange and *RunIndex methods then walk from the cursor
 * to the edge of a run. The char getters read AttributeIteratorMap, not CharData. Both reset
 * helpers size the tables from CharData, so CharData must be set before they run.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal class AttributedTextIterator : AttributedTextBase
{
    [JsonProperty]    internal int[] CharTable;
    [JsonProperty]    internal int CurrentIndex;
    [JsonProperty]
    internal string CharData;
    
    [JsonProperty]
    private string stringIter = string.Empty;
    [JsonProperty]
    internal Dictionary<int, char> AttributeIteratorMap = new Dictionary<int, char>();
    [JsonProperty]
    private int beginIndex;
    [JsonProperty]
    private int endIndex;
    /// <summary>
    /// Holds global attributes keyed by name; the TableList declared on the same line holds the
    /// per-character values, each keyed by an iterator instance.
    /// </summary>
    [JsonProperty]
    private Hashtable attributesCollection = new Hashtable();    [JsonProperty]    internal List<Dictionary<AttributedTextIterator, object>> TableList = new List<Dictionary<AttributedTextIterator, object>>();
	
	[JsonConstructor]
	public AttributedTextIterator()
	{
	}
		
	    /// <summary>
	    /// CharData is set first because the reset reads its length, so the instance starts with
	    /// empty tables and one global attribute s whose value is an empty string.
	    /// </summary>
	    public AttributedTextIterator(string s)
		{
			this.CharData = string.Empty;
	        this.ResetAttributeTable();
			if (!this.attributesCollection.ContainsKey(s))
			{
				this.attributesCollection.Add(s, string.Empty);
			}
		}
		
	    public AttributedTextIterator(AttributedTextIterator multilineString)
		{
			this.ResetAttributeTable(multilineString);
		}
		
	    /// <summary>
	    /// These are the marker values stored in CharTable: run navigation skips Interior, and
	    /// SetAttributeRange rewrites the other markers at the edges of a range.
	    /// </summary>
	    internal static int EndBoundary = 2;

	    internal static int BeginBoundary = 3;

	    internal static int Interior = 1;

	    internal static int NoBoundary = 0;
		
	    public virtual void SetCharData(string value)
		{
			this.CharData = value;
	        this.ResetAttributeTable();
		}
		
	    /// <summary>
	    /// Rebuilds empty tables at the current CharData length and stores value in stringIter;
	    /// CharData itself is left as it was.
	    /// </summary>
	    public virtual void ResetWithText(string value)
		{
			this.ResetAttributeTable();
			this.stringIter = value;
		}
		
	    public virtual Hashtable GetAttributes()
		{
			return new Hashtable(this.attributesCollection);
		}
		
	    public virtual IDictionary GetCurrentTable()
		{
			return (IDictionary) this.TableList[this.CurrentIndex];
		}
		
	    /// <summary>
	    /// Starts one past the cursor and skips Interior entries, e.g. CharTable {0,1,1,2} with
	    /// cursor 0 returns 3; the array index throws if every later entry is Interior.
	    /// </summary>
	    public virtual int NextRunIndex()
		{
			var i = this.CurrentIndex;
			do
			{
				++i;
			} while (this.CharTable[i] == Interior);// Skip interior entries

			return i;
		}
		
	    /// <summary>
	    /// Unlike NextRunIndex, this checks the cursor entry itself, so a cursor on a non-Interior
	    /// entry is returned unchanged.
	    /// </summary>
	    public virtual int PreviousRunIndex()
		{
			var i = this.CurrentIndex;
			while (this.CharTable[i] == Interior)
			{
				// Skip interior entries
				--i;
			}
				
			return i;
		}
		
	    public virtual int BeginIndex()
		{
			return this.beginIndex;
		}
		
	    public virtual int EndIndex()
		{
			return this.endIndex;
		}
		
	    public virtual int CurrentPosition()
		{
			return this.CurrentIndex;
		}
		
	    public virtual void SetCurrentPosition(int value)
		{
			this.CurrentIndex = value;
		}
		
	    /// <summary>
	    /// Offset is clamped to at least 0 and limit to at most CharData.Length, and the range
	    /// includes both ends. The neighbours offset-1 and limit+1 are read, so both must lie
	    /// inside CharTable. Dictionary.Add throws if stringIterator is already a key for a
	    /// character in the range.
	    /// </summary>
	    public virtual void SetAttributeRange(AttributedTextIterator stringIterator, object[] value, int offset, int limit)
		{
			offset = global::System.Math.Max(offset, 0);
			limit = global::System.Math.Min(limit, this.CharData.Length);
			
			if (this.CharTable[offset] == BeginBoundary)
			{
				if (this.CharTable[offset - 1] == Interior)
					this.CharTable[offset - 1] = BeginBoundary;
				else
					this.CharTable[offset - 1] = NoBoundary;
			}
			
			if (this.CharTable[limit + 1] == BeginBoundary)
				this.CharTable[limit + 1] = NoBoundary;
			else if (this.CharTable[limit + 1] == Interior)
				this.CharTable[limit + 1] = EndBoundary;
			
			for (var i = offset; i <= limit; i++)
			{
				this.CharTable[i] = NoBoundary;
				// The value is picked by absolute position i, capped at the last element: with
				// offset 3, limit 5 and a two-element array, positions 3 to 5 all get value[1].
				var attributeIndex = global::System.Math.Min(i, value.Length - 1);
				this.TableList[i].Add(stringIterator, value[attributeIndex]);
			}
		}
		
	    public virtual object GetAttributeValue(string s)
		{
			return this.attributesCollection.ContainsKey(s) ? this.attributesCollection[s] : null;
		}
		
	    /// <summary>
	    /// The non-generic indexer gives null for a missing key, so null means absent. The scan
	    /// stops at the first later character whose value differs, and throws if no change occurs
	    /// before the end.
	    /// </summary>
	    public virtual int FindNextAttributeChange(AttributedTextIterator stringIterator)
		{
			var i = this.CurrentIndex;
			var value = this.GetCurrentTable()[stringIterator];
			if (value == null)
            {
                do
                {
                    i++;
                } while (((IDictionary) this.TableList[i])[stringIterator] == null);
            }
            else
            {
                do
                {
                    i++;
                } while (value.Equals(((IDictionary) this.TableList[i])[stringIterator]));
            }

            return i;
		}
	    public virtual int FindNextAttributeChange(Hashtable attributes)
		{
			var i = this.CurrentIndex;
			do
			{
				i++;
			} while (SameEntries(attributes, this.TableList[i]));
			return i;
		}

	    /// <summary>
	    /// Returns true only when both sides hold the same pairs: the counts are equal, and every
	    /// key is present with a value that object.Equals accepts.
	    /// </summary>
	    private static bool SameEntries(Hashtable attributes, IDictionary table)
		{
			if (attributes.Count != table.Count)
				return false;
			foreach (DictionaryEntry entry in attributes)
			{
				if (!table.Contains(entry.Key) || !object.Equals(entry.Value, table[entry.Key]))
					return false;
			}
			return true;
		}
	    /// <summary>
	    /// Compares against the cursor's value but starts one before the cursor. For values
	    /// A,A,A,B, cursor 2 returns 0, because TableList[-1] throws and the exception is caught;
	    /// cursor 3 returns 2.
	    /// </summary>
	    public virtual int FindPreviousAttributeChange(AttributedTextIterator stringIterator)
		{
			var i = this.CurrentIndex - 1;
			var value = this.GetCurrentTable()[stringIterator];
			try
			{
				if (value == null)
					while (((IDictionary) this.TableList[i - 1])[stringIterator] == null)
                        i--;
				else
					while (value.Equals(((IDictionary) this.TableList[i - 1])[stringIterator]))
						i--;
			}
			catch (global::System.ArgumentOutOfRangeException e)
			{			    _ = e.Message;
			}

			return i;
        }
	    /// <summary>
	    /// Starts at the cursor and steps back while the previous table matches, e.g. tables
	    /// A,A,B,B with cursor 3 return 2.
	    /// </summary>
	    public virtual int FindPreviousAttributeChange(Hashtable attribs)
		{
			var i = this.CurrentIndex;
			try
			{
				while (SameEntries(attribs, this.TableList[i - 1]))
					i--;
			}
			catch (global::System.ArgumentOutOfRangeException e)
			{			    _ = e.Message;
			}

		    return i;
        }
		
	    public virtual char GetCurrentChar()
		{
			return this.AttributeIteratorMap[this.CurrentIndex];
		}
		
	    /// <summary>
	    /// The attribute stored under the decoded key must be a boxed char for the cast to succeed.
	    /// </summary>
	    public virtual char GetAttributeChar()
		{
			if (this.GetAttributes().Count > 0)
			{
				return (char) this.GetAttributes()[StringDecoder.DecodeString(312690894)];
			}
			return '\0';
		}
		
	    public virtual char GetLastChar()
		{
			return this.AttributeIteratorMap[this.AttributeIteratorMap.Count - 1];
		}
		
	    public virtual char GetNextChar()
		{
			if (this.CurrentIndex + 1 <= this.AttributeIteratorMap.Count - 1)
			{
				return this.AttributeIteratorMap[this.CurrentIndex + 1];
			}
			return this.AttributeIteratorMap[this.CurrentIndex];
		}
		
	    public virtual char GetPreviousChar()
		{
			if (this.CurrentIndex - 1 >= 1)
			{
				return this.AttributeIteratorMap[this.CurrentIndex - 1];
			}
			return this.AttributeIteratorMap[0];
		}
		
	    /// <summary>
	    /// The cursor moves even when the position is out of range; only the return value falls
	    /// back to a space.
	    /// </summary>
	    public virtual char SetPositionAndGetChar(int newPosition)
		{
			this.CurrentIndex = newPosition;
			if (newPosition >= 0 && this.AttributeIteratorMap.Count - 1 >= newPosition)
			{
				return this.AttributeIteratorMap[newPosition];
			}
			return ' ';
		}
		
	    private void ResetAttributeTable()
		{
			this.attributesCollection = new Hashtable();
			this.TableList = new List<Dictionary<AttributedTextIterator, object>>();
			for (var i = 0; i < this.CharData.Length; i++)
			{
				this.TableList.Add(new Dictionary<AttributedTextIterator, object>());
			}
			
			this.CharTable = new int[this.CharData.Length];
			for (var i = 0; i < this.CharTable.Length; i++)
			{
				this.CharTable[i] = NoBoundary;
			}
		}
		
	    /// <summary>
	    /// Each step copies the source's current table and then advances the source cursor, so the
	    /// source ends End minus Begin positions further on. The first character comes from
	    /// GetAttributeChar and the later ones from the source's map.
	    /// </summary>
	    private void ResetAttributeTable(AttributedTextIterator multilineString)
		{
			this.attributesCollection = multilineString.GetAttributes();
			var textSize = multilineString.EndIndex() - multilineString.BeginIndex();

			this.TableList = new List<Dictionary<AttributedTextIterator, object>>();
			this.CharTable = new int[textSize];
			var iter = multilineString.GetAttributeChar();
			var text = new char[textSize];
			for (var i = 0; i < textSize; i++)
			{
				text[i] = iter;
				this.CharTable[i] = NoBoundary;
				this.TableList.Add(new Dictionary<AttributedTextIterator, object>((IDictionary<AttributedTextIterator, object>) multilineString.GetCurrentTable()));
				iter = multilineString.SetPositionAndGetChar(multilineString.CurrentPosition() + 1);
			}
			
			this.CharData = new string(text);
		}
}
