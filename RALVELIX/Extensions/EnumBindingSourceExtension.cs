/*
 * Markup extension that supplies every value of an enum type, for example as a list source. The
 * EnumType setter allows null and nullable enums but throws for non-enum types, and ProvideValue
 * throws if no type was set.
 */
using System;
using System.Windows.Markup;

namespace RALVELIX.Extensions
{
    public class EnumBindingSourceExtension : MarkupExtension
    {
        private Type _enumType;

        public Type EnumType
        {
            get => _enumType;
            set
            {
                if (value == _enumType) return;

                if (null != value)
                {
                    var enumType = Nullable.GetUnderlyingType(value) ?? value;

                    if (!enumType.IsEnum) throw new ArgumentException("Type must be for an Enum.");
                }

                _enumType = value;
            }
        }

        public EnumBindingSourceExtension()
        {
        }

        public EnumBindingSourceExtension(Type enumType) { EnumType = enumType; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (null == _enumType) throw new InvalidOperationException("The EnumType must be specified.");

            var actualEnumType = Nullable.GetUnderlyingType(_enumType) ?? _enumType;
            var enumValues = Enum.GetValues(actualEnumType);

            // A nullable enum gets an array one slot longer with the values copied from index 1,
            // so a three-member enum yields four elements. Slot 0 keeps the enum's zero value from
            // CreateInstance.
            if (actualEnumType == _enumType) return enumValues;

            var tempArray = Array.CreateInstance(actualEnumType, enumValues.Length + 1);
            enumValues.CopyTo(tempArray, 1);
            return tempArray;
        }
    }
}
