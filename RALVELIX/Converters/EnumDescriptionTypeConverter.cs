/*
 * Gives an enum value's Description attribute text when converting to string, else its ToString
 * name; other conversions go to EnumConverter.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace RALVELIX.Converters;

public class EnumDescriptionTypeConverter : EnumConverter
{
    public EnumDescriptionTypeConverter(Type type) : base(type)
    {
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
    {
        if (destinationType == typeof(string) && value != null)
        {
            // A value that names no field, such as an undefined number, finds no attribute.
            var description = value.GetType().GetField(value.ToString()!)?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }
}
