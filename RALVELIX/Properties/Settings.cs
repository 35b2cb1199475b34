/*
 * Keeps the DimesCo2Port user setting, empty by default, in one synchronized shared instance.
 */
using System.Configuration;

namespace RALVELIX.Properties;

internal sealed class Settings : ApplicationSettingsBase
{
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string DimesCo2Port
    {
        get => (string)this[nameof(DimesCo2Port)];
        set => this[nameof(DimesCo2Port)] = value;
    }
}
