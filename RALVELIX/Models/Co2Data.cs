/*
 * Bindable snapshot of a CO2 reading: identifier, level, mass, medium name, last configuration
 * time, nominal filling quantity and two alarm thresholds. Each setter stores the value and raises
 * PropertyChanged for that property only, even when the value has not changed. Nothing here is
 * computed or validated.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace RALVELIX.Models
{
    public class Co2Data : ObservableObject
    {
        private string _idDimes;
        private int _level;
        private double _mass;
        /// <summary>
        /// Medium is free text here, unlike the enum used by InertData, so any string, including
        /// null, is accepted.
        /// </summary>
        private string _medium;
        /// <summary>
        /// Nullable: it starts as null, so bindings must handle a missing time.
        /// </summary>
        private DateTime? _lastConfigurationDateTime;
        private double _nominalFillingQuantity;
        /// <summary>
        /// PreAlarm and MainAlarm are not checked against each other or against
        /// NominalFillingQuantity.
        /// </summary>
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

        /// <summary>
        /// Level is an int, so any fractional source value has to be converted before it is
        /// assigned.
        /// </summary>
        public int Level
        {
            get => _level;
            set
            {
                _level = value;
                OnPropertyChanged(nameof(Level));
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

        public string Medium
        {
            get => _medium;
            set
            {
                _medium = value;
                OnPropertyChanged(nameof(Medium));
            }
        }

        public DateTime? LastConfigurationDateTime
        {
            get => _lastConfigurationDateTime;
            set
            {
                _lastConfigurationDateTime = value;
                OnPropertyChanged(nameof(LastConfigurationDateTime));
            }
        }

        public double NominalFillingQuantity
        {
            get => _nominalFillingQuantity;
            set
            {
                _nominalFillingQuantity = value;
                OnPropertyChanged(nameof(NominalFillingQuantity));
            }
        }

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


    }
}
