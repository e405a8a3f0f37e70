/*
 * Hands every license call one shared key stream, rewound to its start before each use.
 */
using System;

namespace File2Png
{
    class line
    {
        static public System.IO.Stream LineKey()
        {
            key.Position = 0;
            return key;
        }

        private static System.IO.Stream key = new System.IO.MemoryStream(Convert.FromBase64String("UExBQ0VIT0xERVI="));
    }
}
