/// <summary>
/// Describes one document format through fixed strings. A format name, a display name and a path
/// all come from StringTable, while GetKey returns null. GetFormatOptions builds a list of sixteen
/// IndexedTextMap entries, each pairing a looked-up label with a dictionary from integer codes to
/// looked-up text. IsMatch compares a lowercased input with one looked-up string, and ToString
/// gives the display name. Nothing is cached, so every call does its lookups again.
/// </summary>
internal sealed class FormatMetadata : IEntry
{
    public FormatMetadata()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetFormatName()
    {
        return StringTable.Lookup(678429562);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return StringTable.Lookup(678429556);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetPath()
    {
        return StringTable.Lookup(678429510);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetKey()
    {
        // Unlike the other properties, the key is never looked up, so callers must handle null
        // here.
        return (string) null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.IList<IndexedTextMap> GetFormatOptions()
    {
        // A new list and new dictionaries are built on every call, so a caller that edits the
        // result does not change what the next caller gets.
        return (System.Collections.Generic.IList<IndexedTextMap>) new System.Collections.Generic.List<IndexedTextMap>()
        {
      // Each dictionary holds only the codes it lists, and the keys need not be contiguous or
      // start at zero. The third map covers 0 to 23, the fourth skips 3, the sixth skips 4, and
      // several maps start at 1. Many codes share one lookup id, so distinct codes can map to the
      // same text. A lookup for an absent code, such as 3 in the fourth map, finds no entry, so
      // callers must not assume every code in a range is present.
      new IndexedTextMap(StringTable.Lookup(678429352), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678444798)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678429232), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444798)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678429190), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678430258)
        },
        {
          1,
          StringTable.Lookup(678444316)
        },
        {
          2,
          StringTable.Lookup(678444316)
        },
        {
          3,
          StringTable.Lookup(678444316)
        },
        {
          4,
          StringTable.Lookup(678430223)
        },
        {
          5,
          StringTable.Lookup(678430238)
        },
        {
          6,
          StringTable.Lookup(678444316)
        },
        {
          7,
          StringTable.Lookup(678444316)
        },
        {
          8,
          StringTable.Lookup(678444316)
        },
        {
          9,
          StringTable.Lookup(678430223)
        },
        {
          10,
          StringTable.Lookup(678430238)
        },
        {
          11,
          StringTable.Lookup(678444316)
        },
        {
          12,
          StringTable.Lookup(678430306)
        },
        {
          13,
          StringTable.Lookup(678444316)
        },
        {
          14,
          StringTable.Lookup(678430306)
        },
        {
          15,
          StringTable.Lookup(678444316)
        },
        {
          16,
          StringTable.Lookup(678430223)
        },
        {
          17,
          StringTable.Lookup(678430238)
        },
        {
          18,
          StringTable.Lookup(678444316)
        },
        {
          19,
          StringTable.Lookup(678430223)
        },
        {
          20,
          StringTable.Lookup(678430238)
        },
        {
          21,
          StringTable.Lookup(678444316)
        },
        {
          22,
          StringTable.Lookup(678430223)
        },
        {
          23,
          StringTable.Lookup(678430238)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678430320), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444316)
        },
        {
          2,
          StringTable.Lookup(678430223)
        },
        {
          4,
          StringTable.Lookup(678430258)
        },
        {
          5,
          StringTable.Lookup(678444798)
        },
        {
          6,
          StringTable.Lookup(678430306)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678429946), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444316)
        },
        {
          2,
          StringTable.Lookup(678430223)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678435725), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444316)
        },
        {
          2,
          StringTable.Lookup(678444316)
        },
        {
          3,
          StringTable.Lookup(678430223)
        },
        {
          5,
          StringTable.Lookup(678430258)
        },
        {
          6,
          StringTable.Lookup(678444798)
        },
        {
          7,
          StringTable.Lookup(678430306)
        },
        {
          8,
          StringTable.Lookup(678444316)
        },
        {
          9,
          StringTable.Lookup(678430258)
        },
        {
          10,
          StringTable.Lookup(678444798)
        },
        {
          11,
          StringTable.Lookup(678430306)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678435204), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444316)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678435095), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678444316)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678435060), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          1,
          StringTable.Lookup(678430223)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678434897), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678430306)
        },
        {
          1,
          StringTable.Lookup(678430223)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436664), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678436698)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436523), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678430306)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436554), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678436573)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436397), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678441566)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436370), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678444611)
        }
      }),
      new IndexedTextMap(StringTable.Lookup(678436450), new System.Collections.Generic.Dictionary<int, string>()
      {
        {
          0,
          StringTable.Lookup(678444611)
        }
      })
        };
    }

    public bool IsMatch(string value)
    {
        // Only the input is lowercased, with the current culture, and then compared exactly with
        // the looked-up string. A null value throws NullReferenceException instead of returning
        // false.
        if (value.ToLower() == StringTable.Lookup(678436466))
            return true;
        return false;
    }

    public override string ToString()
    {
        // Reuses GetName, so the text shown for this object matches the display name.
        return this.GetName();
    }
}
