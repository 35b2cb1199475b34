using System.ComponentModel;
using RALVELIX.Enumerations;
using RALVELIX.Models;
using Xunit;

namespace Zenvabex.Tests;

// RALVELIX's inert gas density, through InertData, ProcessDensity and the rows of DAOgasData's table.
public class ProcessDensityTests
{
    [Fact]
    public void Density_IsPressureOverZRT_WithZInterpolatedBetweenTheTableRows()
    {
        // On the first row (-12.05 °C, 250 bar), argon's Z is 66.4 and its R 208 J/(kg·K).
        var argon = new InertData { Medium = InertMediumEnum.Argon, Pressure = 250, Temperature = -12.05 };
        // Bar becomes pascal by 1e5, and -12.05 °C becomes 261.1 K. The densities are compared to
        // 9 decimal places.
        Assert.Equal(250e5 / (66.4 * 208 * 261.1), argon.Density, 9);

        // Halfway to the next row (0 °C), nitrogen's Z is halfway from 0.23 to 0; its R is 297 J/(kg·K).
        var nitrogen = new InertData { Medium = InertMediumEnum.Nitrogen, Pressure = 250, Temperature = -6.025 };
        // Z is interpolated linearly between rows, and -6.025 °C is 267.125 K.
        Assert.Equal(250e5 / (0.115 * 297 * 267.125), nitrogen.Density, 9);
    }

    [Fact]
    public void Density_BelowTheTablesTemperatures_IsImpossible()
    {
        var ig55 = new InertData { Medium = InertMediumEnum.IG55, Pressure = 200, Temperature = -20 };

        // -20 °C lies below the first row at -12.05 °C, and reading Density throws a plain
        // Exception.
        var error = Assert.Throws<Exception>(() => ig55.Density);
        Assert.Equal("Temp value impossible", error.Message);
    }

    [Fact]
    public void NominalPressures_AreShownByTheirDescription_AndThePickedOneIsTheNumericPressure()
    {
        var converter = TypeDescriptor.GetConverter(typeof(InertNominalPressureEnum));

        // The converter shows the description "300", not the name High.
        Assert.Equal("300", converter.ConvertToString(InertNominalPressureEnum.High));

        var calibration = new InertDataForCalibration();
        var changed = new List<string?>();
        calibration.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        calibration.NominalPressureEnum = InertNominalPressureEnum.High;
        Assert.Equal(300, calibration.NominalPressure);
        // Setting the enum also raises PropertyChanged for NominalPressure.
        Assert.Contains(nameof(InertDataForCalibration.NominalPressure), changed);
    }
}
