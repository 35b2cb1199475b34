/*
 * Argument guards that throw ArgumentException with resource text formatted by ToMessage. The
 * string guard rejects null and empty strings; the object guard rejects only null.
 */
using System;

namespace Zenvabex.Drivers.Core.Extensions
{
    public static class AssertionExtensions
    {
        public static void AssertIsNotNullOrEmpty(this string stringValue, string argumentName)
        {
            if (String.IsNullOrEmpty(stringValue))
            {
                // For example, "".AssertIsNotNullOrEmpty(null) reports the name "String", taken
                // from typeof(string).Name.
                argumentName = String.IsNullOrEmpty(argumentName) ? typeof(string).Name : argumentName;
                throw new ArgumentException(LanguageResources.Exception_ArgumentCannotBeNullOrEmpty.ToMessage(argumentName));
            }
        }

        //Assert is not Null
        public static void AssertIsNotNull(this object targetObject, string argumentName = null)
        {
            if (targetObject == null) throw new ArgumentException(LanguageResources.Exception_ArgumentCannotBeNull.ToMessage(argumentName));
        }
    }
}
