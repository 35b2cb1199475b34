/*
 * Reflection helper that returns the values of public const fields whose type is exactly T,
 * including consts inherited from base types. Static readonly fields are skipped because they are
 * not literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenvabex.Drivers.Core.Extensions
{
    public static class TypeExtensions
    {
        public static IEnumerable<T> GetAllPublicConstantValues<T>(this Type type)
        {
            return type
                .GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == typeof(T))
                .Select(x => (T)x.GetRawConstantValue());
        }
    }
}
