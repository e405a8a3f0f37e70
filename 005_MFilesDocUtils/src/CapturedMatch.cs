using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using MFilesAPI;

namespace MFiles.DocUtils
{
    /// <summary>
    /// A captured string matching a regular expression.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("76DC0A6D-6891-46e9-86E9-1EC9D19B9685")]
    public class CapturedMatch : ICapturedMatch
    {
        /// <summary>
        /// <see cref="Match"/> describing the captured string.
        /// </summary>
        private Match Match { get; set; }

        /// <summary>
        /// Creates a new <see cref="CapturedMatch"/> instance.
        /// </summary>
        /// <remarks>This constructor doesn't have a COM-visible equivalent method, as it's only used internally.</remarks>
        /// <param name="match"><see cref="Match"/> describing the captured string.</param>
        internal CapturedMatch(Match match)
        {
            // The match is held as given, so group lookups later read the same capture state that
            // was current at construction.
            this.Match = match;
        }

        /// <summary>
        /// The actual string value captured.
        /// </summary>
        public string Value { get { return this.Match.Value; } }

        /// <summary>
        /// Returns the value of a named capture group.
        /// </summary>
        /// <param name="name">The name of the capture group.</param>
        /// <returns>The captured string.</returns>
        public string GetValueOfGroup(string name)
        {
            // A name that is not a group in the pattern yields an unsuccessful group whose value
            // is an empty string, not an exception.
            var groupMatch = this.Match.Groups[name];
            return groupMatch.Value;
        }

        /// <summary>
        /// Captures anothre regular expression from the text of a certain capture group.
        /// </summary>
        /// <param name="name">The name of the capture group.</param>
        /// <param name="captureExpression">The regular expression to capture.</param>
        /// <returns>The captured regular expression from the text of the capture group.</returns>
        public ICapturedMatches CaptureTextOfGroup(string name, string captureExpression)
        {
            var groupMatch = this.Match.Groups[name];
            var value = groupMatch.Value;
            // The expression is compiled on every call; an invalid pattern throws
            // ArgumentException to the caller.
            var rx = new Regex(captureExpression);
            var captured = new List<Match>();
            // Only successful matches are kept; an empty group value gives an empty set rather
            // than null.
            foreach (Match m in rx.Matches(value))
            {
                if (m.Success)
                {
                    captured.Add(m);
                }
            }
            return new CapturedMatches(captured);
        }
    }
}
