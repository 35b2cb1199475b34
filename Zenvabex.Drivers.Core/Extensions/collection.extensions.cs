/*
 * Set-style checks on sequences that throw when a rule fails. AssertContainsValues and
 * ResolveValues first reject null sequences and null items. ResolveValues also throws if either
 * sequence holds a repeated item, then returns the items the two sequences share. Missing or
 * repeated items are joined with ", " into the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenvabex.Drivers.Core.Extensions
{
    public static class CollectionExtensions
    {
        public static void AssertContainsValues<T>(this IEnumerable<T> knownValues, IEnumerable<T> targetedValues)
        {
            knownValues.AssertIsNotNull(nameof(knownValues));
            targetedValues.AssertIsNotNull(nameof(targetedValues));

            knownValues.AssertHasNoNulls(); //check for nulls
            targetedValues.AssertHasNoNulls(); //check for nulls

            // Except is set-based, so a target listed twice is reported once: known {A,B} and
            // targets {B,C,C} give "C".
            IEnumerable<T> notContainedValues = targetedValues.Except(knownValues);
            string[] notFoundTargetValues = notContainedValues.Select(e => e.ToString()).ToArray();

            if (notFoundTargetValues.Any())
                throw new Exception(ExceptionResources.CollectionMissingValues.ToMessage(knownValues.GetType().Name, String.Join(", ", notFoundTargetValues)));
        }

        //select the intersection between two different names list.
        public static IEnumerable<T> ResolveValues<T>(this IEnumerable<T> knownValues, IEnumerable<T> targetedValues)
        {
            knownValues.AssertIsNotNull(nameof(knownValues));
            targetedValues.AssertIsNotNull(nameof(targetedValues));

            knownValues.AssertHasNoNulls(); //check for nulls
            targetedValues.AssertHasNoNulls(); //check for nulls

            knownValues.AssertHasDuplicateValues();
            targetedValues.AssertHasDuplicateValues();

            // Intersect runs lazily, keeps the order of knownValues and uses default equality:
            // known {A,B,C} and targets {C,A} yield A, C.
            IEnumerable<T> availableDevices = knownValues.Intersect(targetedValues);

            return availableDevices;
        }

        public static void AssertHasNoNulls<T>(this IEnumerable<T> enumerable)
        {
            enumerable.AssertIsNotNull(nameof(enumerable));
            // For a non-nullable value type T this comparison is never true, so such sequences
            // pass.
            if (enumerable.Any(e => e == null)) throw new Exception(ExceptionResources.CollectionCannotContainsNullValues);
        }

        public static void AssertHasDuplicateValues<T>(this IEnumerable<T> targetedValues)
        {
            targetedValues.AssertIsNotNull(nameof(targetedValues));
            targetedValues.AssertHasNoNulls();

            var duplicates = (targetedValues
                .GroupBy(x => x)
                .Where(g => g.Count() > 1)
                .Select(s => s.Key.ToString())).ToArray();

            // Throws when any item appears more than once, so {1,2,2,3,3} lists "2, 3". Returns
            // normally when all items are distinct, and also for an empty sequence.
            if (targetedValues.GroupBy(x => x).Any(g => g.Count() > 1)) throw new Exception("The array contains duplicate values: {0}".ToMessage(string.Join(", ", duplicates)));
        }
    }
}
