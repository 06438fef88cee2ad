using UnityEngine;

namespace Altevel
{
    /// <summary>
    ///     An attribute that lets a MonoBehaviour instruct the editor to test the value of a string field against a regex pattern.
    /// </summary>
    public class RegexAttribute : PropertyAttribute
    {
        /// <summary>
        ///     The informative message attached to the pattern.
        /// </summary>
        public readonly string HelpMessage;

        /// <summary>
        ///     The regex pattern that will be used to test the input.
        /// </summary>
        public readonly string Pattern;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RegexAttribute" /> class.
        /// </summary>
        /// <param name="pattern">The regex pattern that will be used to test the input.</param>
        /// <param name="helpMessage">The informative message attached to the pattern.</param>
        public RegexAttribute(string pattern, string helpMessage)
        {
            // Both values are stored as given. Nothing here checks that the pattern is a valid
            // regex.
            Pattern = pattern;
            HelpMessage = helpMessage;
        }
    }
}
