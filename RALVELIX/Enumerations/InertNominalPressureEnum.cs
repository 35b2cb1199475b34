/*
 * Nominal pressures whose numeric values equal their Description text; for example, High is 300
 * and is described as "300".
 */
using RALVELIX.Converters;

namespace RALVELIX.Enumerations;
[System.ComponentModel.TypeConverter(typeof(EnumDescriptionTypeConverter))]

public enum InertNominalPressureEnum
{
    [System.ComponentModel.Description("150")]
    Low = 150,
    [System.ComponentModel.Description("200")]
    Medium = 200,
    [System.ComponentModel.Description("300")]
    High = 300,
}
