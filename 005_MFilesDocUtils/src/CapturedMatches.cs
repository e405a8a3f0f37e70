using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using MFilesAPI;

namespace MFiles.DocUtils
{
    /// <summary>
    /// A set of matches captured with a regular expression.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6F3E35C2-3AA2-4a27-8F94-C882F15EED43")]
    public class CapturedMatches : ICapturedMatches, IEnumerable
    {
        /// <summary>
        /// The matches captured.
        /// </summary>
        private readonly List<ICapturedMatch> Matches = new List<ICapturedMatch>();

        /// <summary>
        /// Creates a new <see cref="CapturedMatches"/> instance from a set of <see cref="Match"/>es.
        /// </summary>
        /// <remarks>This constructor doesn't have a COM-visible equivalent method, as it's only used internally.</remarks>
        /// <param name="matches">The captured matches.</param>
        internal CapturedMatches(IEnumerable<Match> matches)
        {
            // Each Match is wrapped once here; the list is then owned by this set and may be
            // edited through Add, Remove and the indexer.
            this.Matches.AddRange(matches.Select(m => new CapturedMatch(m)));
        }

        /// <summary>
        /// Both enumerator implementations return the same list enumerator, so COM and .NET callers
        /// see the same order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.Matches.GetEnumerator();
        }

        /// <summary>
        /// Inserts a captured match in the set of the captured matches.
        /// </summary>
        /// <param name="index">The index where to insert the match.</param>
        /// <param name="match">The match to insert.</param>
        public void Add(int index, ICapturedMatch match)
        {
            // Insert shifts later items up; an index above Count throws
            // ArgumentOutOfRangeException.
            this.Matches.Insert(index, match);
        }

        /// <summary>
        /// The number of captured matches.
        /// </summary>
        public int Count { get { return this.Matches.Count; } }

        /// <summary>
        /// Removes a captured match from the set at a certain index.
        /// </summary>
        /// <param name="index">The index where to remove the match.</param>
        public void Remove(int index)
        {
            // RemoveAt shifts later items down, so removing while walking forward by index skips
            // the next item.
            this.Matches.RemoveAt(index);
        }

        /// <summary>
        /// Returns the captured match at an index.
        /// </summary>
        /// <param name="index">The index of the captured match to return.</param>
        /// <returns>The captured match at the index.</returns>
        public ICapturedMatch this[int index] { get { return this.Matches[index]; } set { this.Matches[index] = value; } }

        /// <summary>
        /// Returns an enumerator for the set of captured matches.
        /// </summary>
        /// <returns>An enumerator for the set of captured matches.</returns>
        IEnumerator ICapturedMatches.GetEnumerator()
        {
            return this.Matches.GetEnumerator();
        }

        /// <summary>
        /// Returns a text replacer converter that can replace the found matches with captured 
        /// string from other matches in a corresponding object.
        /// </summary>
        /// <param name="findGroup">The name of the capture group to use when locating the string to replace.</param>
        /// <param name="replacementGroup">The name of the capture group to use as the replacement string.</param>
        /// <returns>The constructed <see cref="IDictionaryTextReplacer"/> implementing the text replacer.</returns>
        public IDictionaryTextReplacer GetAsDictionaryTextReplacer(string findGroup, string replacementGroup)
        {
            // The replacer is given this set itself, so later Add or Remove calls on the set may
            // change what it replaces.
            return new DictionaryTextReplacer(this, findGroup, replacementGroup);
        }
    }
}
