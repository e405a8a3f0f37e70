/// <summary>
/// Groups of irregular word forms, mostly a singular followed by its plural. The penny and axis
/// rows hold three and four entries, so code reading a row cannot assume it has exactly two
/// elements.
/// </summary>
static class IrregularPlurals
{
    public static string[][] Pairs = new string[][]
    {
            new string[] { "foot",   "feet"    },
            new string[] { "tooth",  "teeth"   },
            new string[] { "goose",  "geese"   },
            new string[] { "man",    "men"     },
            new string[] { "woman",  "women"   },
            new string[] { "louse",  "lice"    },
            new string[] { "mouse",  "mice"    },
            new string[] { "die",    "dice"    },
            new string[] { "ox",     "oxen"    },
            new string[] { "child",  "children"},
            new string[] { "person", "people"  },
            new string[] { "penny", "pence", "pennies" },
            new string[] { "axis", "ax", "axe", "axes" },
            new string[] { "corpus", "corpora" },
    };
}
