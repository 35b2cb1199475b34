/*
 * Bindable record of one inert-gas reading, filled by GetInertData. Density is not stored: each
 * read maps Medium to a Gaz value and calls ProcessDensity.Process with the current pressure and
 * temperature. For that reason the Pressure, Temperature and Medium setters also raise
 * PropertyChanged for Density, which makes bindings read it again.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using RALVELIX.Enumerations;
using RALVELIX.ProcessDensity;
using RALVELIX.ProcessDensity.Model;

namespace RALVELIX.Models
{
    public class InertData : ObservableObject
    {
        private string _idDimes;
        private double _pressure;
        private double _temperature;
        private double _mass;
        /// <summary>
        /// Content is a double, but GetInertData assigns it from an int cast, so values from that
        /// path are whole numbers.
        /// </summary>
        private double _content;
        private InertMediumEnum _medium;
        private double _nominalPressure;
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _lastConfigDate;
        private double _cylinderVolume;
        private double _preAlarm;
        private double _mainAlarm;

        public string IdDimes
        {
            get => _idDimes;
            set
            {
                _idDimes = value;
                OnPropertyChanged(nameof(IdDimes));
            }
        }

        public double Pressure
        {
            get => _pressure;
            set
            {
                _pressure = value;
                OnPropertyChanged(nameof(Pressure));
                // Density depends on pressure, so its notification is raised here; without it a
                // bound density display would keep its old value.
                OnPropertyChanged(nameof(Density));
            }
        }

        public double Temperature
        {
            get => _temperature;
            set
            {
                _temperature = value;
                OnPropertyChanged(nameof(Temperature));
                OnPropertyChanged(nameof(Density));
            }
        }

        public double Mass
        {
            get => _mass;
            set
            {
                _mass = value;
                OnPropertyChanged(nameof(Mass));
            }
        }

        public double Content
        {
            get => _content;
            set
            {
                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        public InertMediumEnum Medium
        {
            get => _medium;
            set
            {
                _medium = value;
                OnPropertyChanged(nameof(Medium));
                // Changing the medium changes the Gaz passed to the density calculation, so
                // Density is notified as well.
                OnPropertyChanged(nameof(Density));
            }
        }

        public double NominalPressure
        {
            get => _nominalPressure;
            set
            {
                _nominalPressure = value;
                OnPropertyChanged(nameof(NominalPressure));
            }
        }

        public DateTime LastConfigDate
        {
            get => _lastConfigDate;
            set
            {
                _lastConfigDate = value;
                OnPropertyChanged(nameof(LastConfigDate));
            }
        }

        public double CylinderVolume
        {
            get => _cylinderVolume;
            set
            {
                _cylinderVolume = value;
                OnPropertyChanged(nameof(CylinderVolume));
            }
        }

        /// <summary>
        /// The alarm levels are doubles, and nothing checks which side of MainAlarm PreAlarm lies
        /// on.
        /// </summary>
        public double PreAlarm
        {
            get => _preAlarm;
            set
            {
                _preAlarm = value;
                OnPropertyChanged(nameof(PreAlarm));
            }
        }

        public double MainAlarm
        {
            get => _mainAlarm;
            set
            {
                _mainAlarm = value;
                OnPropertyChanged(nameof(MainAlarm));
            }
        }

        /// <summary>
        /// Computed on every read with no caching; only the four media in the switch are handled.
        /// </summary>
        public double Density
        {
            get
            {
                Gaz gaz;
                switch (Medium)
                {
                    case InertMediumEnum.Nitrogen:
                        gaz = Gaz.Nitrogen;
                        break;
                    case InertMediumEnum.Argon:
                        gaz = Gaz.Argon;
                        break;
                    case InertMediumEnum.IG541:
                        gaz = Gaz.IG541;
                        break;
                    case InertMediumEnum.IG55:
                        gaz = Gaz.IG55;
                        break;
                    // Any other medium throws ArgumentOutOfRangeException when Density is read.
                    // This includes a numeric GasType cast by GetInertData that matches none of
                    // the four.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Reads the backing fields directly; Mass, Content and the alarm values play no
                // part in the result.
                return ProcessDensity.ProcessDensity.Process(gaz, _pressure, _temperature);
            }
        }
    }
}
