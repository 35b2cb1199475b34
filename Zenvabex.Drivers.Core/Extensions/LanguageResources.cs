/*
 * Argument-check message templates; {0} takes the argument's name, as the tests' expected messages
 * show.
 */
namespace Zenvabex.Drivers.Core.Extensions
{
    public static class LanguageResources
    {
        public const string Exception_ArgumentCannotBeNullOrEmpty = "The argument {0} cannot be null or empty.";

        public const string Exception_ArgumentCannotBeNull = "The argument {0} cannot be null.";
    }
}
