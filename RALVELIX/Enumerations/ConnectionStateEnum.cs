/*
 * Connection states; Idle is zero, so a fresh value reads Idle.
 */
namespace RALVELIX.Enumerations;
public enum ConnectionStateEnum
{
    Idle,
    Disconnected,
    Connected
}
