/*
 * Two cursor positions; In is zero and therefore the default.
 */
namespace RALVELIX.Enumerations;
public enum CursorPositionEnum
{
    In,
    Out
}
