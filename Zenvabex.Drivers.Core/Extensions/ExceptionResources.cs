/*
 * Message templates for collection checks; {0} and {1} are format placeholders, filled as the
 * tests show.
 */
namespace Zenvabex.Drivers.Core.Extensions
{
    public static class ExceptionResources
    {
        public const string CollectionMissingValues = "The collection {0} does not contain the values: {1}";

        public const string CollectionCannotContainsNullValues = "The collection cannot contain null values.";
    }
}
