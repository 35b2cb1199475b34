/*
 * Groups the data of one report: a CO2 reading, an inert-gas reading and a CO2 calibration history
 * of driver memory messages. Co2 and Inert start as null. Their setters notify when a new object
 * is assigned; changes inside those objects are raised by the objects themselves.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Zenvabex.Drivers.Core.Model.Dimes;

namespace RALVELIX.Models
{
    public class ReportData : ObservableObject
    {
        private Co2Data _co2;
        private InertData _inert;
        public Co2Data Co2
        {
            get => _co2;
            set
            {
                _co2 = value;
                OnPropertyChanged(nameof(Co2));
            }
        }

        public InertData Inert
        {
            get => _inert;
            set
            {
                _inert = value;
                OnPropertyChanged(nameof(Inert));
            }
        }
        public ObservableCollection<DimesMemoryMessage> Co2CalibrationHistoryCollection
        {
            get => _co2CalibrationHistoryCollection;
            set
            {
                _co2CalibrationHistoryCollection = value;
                OnPropertyChanged(nameof(Co2CalibrationHistoryCollection));
            }
        }
        /// <summary>
        /// Starts as an empty collection, so it is not null unless null is assigned; items added or
        /// removed notify through ObservableCollection itself.
        /// </summary>
        private ObservableCollection<DimesMemoryMessage> _co2CalibrationHistoryCollection = new ObservableCollection<DimesMemoryMessage>();
    }
}
