/*
 * Checks the Core extension helpers by calling each one on passing and failing input. Every test
 * compares both the exception type and the exact message, and most messages are the
 * ExceptionResources and LanguageResources templates filled in. The tests are independent and need
 * no device.
 */
using Zenvabex.Drivers.Core.Extensions;
using Xunit;

namespace Zenvabex.Tests;

public class CoreExtensionsTests
{
    /// <summary>
    /// This is a fixture type for GetAllPublicConstantValues, holding two int constants, one string
    /// constant and one static readonly int.
    /// </summary>
    private class Constants
    {
        public const int First = 1;
        public const int Second = 2;
        public const string Name = "name";
        public static readonly int NotConstant = 3;
    }

    [Fact]
    public void AssertIsNotNullOrEmpty_PassesAValueAndNamesTheArgumentOrItsType()
    {
        "value".AssertIsNotNullOrEmpty("port");

        var named = Assert.Throws<ArgumentException>(() => "".AssertIsNotNullOrEmpty("port"));
        Assert.Equal("The argument port cannot be null or empty.", named.Message);
        // When no name is given, the expected message names the type String instead, although the
        // value itself is null.
        var unnamed = Assert.Throws<ArgumentException>(() => ((string)null).AssertIsNotNullOrEmpty(null));
        Assert.Equal("The argument String cannot be null or empty.", unnamed.Message);
    }

    [Fact]
    public void AssertIsNotNull_PassesAnObjectAndNamesTheNullArgument()
    {
        new object().AssertIsNotNull("device");

        var error = Assert.Throws<ArgumentException>(() => ((object)null).AssertIsNotNull("device"));
        Assert.Equal("The argument device cannot be null.", error.Message);
    }

    [Fact]
    public void AssertHasNoNulls_PassesValuesAndRejectsANullOrAMissingCollection()
    {
        new[] { "a", "b" }.AssertHasNoNulls();

        // Assert.Throws matches the exact type, so these helpers must throw Exception itself and
        // not a subclass.
        var nulls = Assert.Throws<Exception>(() => new[] { "a", null }.AssertHasNoNulls());
        Assert.Equal("The collection cannot contain null values.", nulls.Message);
        // A null collection is an argument error naming enumerable, unlike null items, which raise
        // a plain Exception.
        var nullCollection = Assert.Throws<ArgumentException>(() => ((string[])null).AssertHasNoNulls());
        Assert.Equal("The argument enumerable cannot be null.", nullCollection.Message);
    }

    [Fact]
    public void AssertHasDuplicateValues_PassesDistinctValuesAndNamesTheDuplicates()
    {
        // Distinct values pass, while a repeated value throws with that value named in the
        // message.
        new[] { "a", "b" }.AssertHasDuplicateValues();

        var duplicates = Assert.Throws<Exception>(() => new[] { "a", "b", "a" }.AssertHasDuplicateValues());
        Assert.Equal("The array contains duplicate values: a", duplicates.Message);
    }

    [Fact]
    public void AssertContainsValues_PassesKnownTargetsAndNamesTheMissingOnes()
    {
        new[] { "a", "b", "c" }.AssertContainsValues(new[] { "c", "a" });

        var missing = Assert.Throws<Exception>(() => new[] { "a", "b" }.AssertContainsValues(new[] { "b", "x", "y" }));
        // The collection is named by its runtime type name, String[]. The missing targets are
        // listed in target order, joined by a comma and a space.
        Assert.Equal("The collection String[] does not contain the values: x, y", missing.Message);
    }

    [Fact]
    public void ResolveValues_ReturnsTheKnownTargetsAndRejectsDuplicates()
    {
        // Only the targets found in the source are returned, so 4 is dropped. Their order is not
        // asserted, which is why the result is sorted.
        Assert.Equal(new[] { 2, 3 }, new[] { 1, 2, 3 }.ResolveValues(new[] { 3, 2, 4 }).OrderBy(x => x));

        // ToList makes the test hold whether the duplicate check runs on the call itself or during
        // enumeration.
        var duplicates = Assert.Throws<Exception>(() => new[] { 1, 2 }.ResolveValues(new[] { 2, 2 }).ToList());
        Assert.Equal("The array contains duplicate values: 2", duplicates.Message);
    }

    [Fact]
    public void StringExtensions_FormatTrimAndChecksum()
    {
        Assert.Equal("COM3 at 4800", "{0} at {1}".ToMessage("COM3", "4800"));
        Assert.Throws<ArgumentException>(() => "".ToMessage("x"));

        // Leading spaces are removed as well as the trailing CR LF.
        Assert.Equal("RL 12", "  RL 12\r\n".TrimNewLine());
        Assert.Equal("", "".TrimNewLine());

        // 'A' ^ 'B' = 0x03, with 'C' = 0x40; '$' and '*' are left out of the checksum.
        Assert.Equal("03", "AB".GetChecksum());
        Assert.Equal("40", "$ABC*".GetChecksum(new[] { '$', '*' }));
        // An empty string gives ArgumentNullException rather than an empty checksum.
        Assert.Throws<ArgumentNullException>(() => "".GetChecksum());
    }

    [Fact]
    public void GetAllPublicConstantValues_ListsTheConstantsOfTheAskedType()
    {
        // NotConstant is static readonly and not const, so only 1 and 2 are expected.
        Assert.Equal(new[] { 1, 2 }, typeof(Constants).GetAllPublicConstantValues<int>().OrderBy(x => x));
        Assert.Equal(new[] { "name" }, typeof(Constants).GetAllPublicConstantValues<string>());
    }
}
