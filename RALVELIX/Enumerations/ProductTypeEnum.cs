/*
 * Product families Co2, Inert and Chemical, numbered from zero in order.
 */
namespace RALVELIX.Enumerations;

public enum ProductTypeEnum
{
    Co2,
    Inert,
    Chemical
}
