/*
 * Turns a ReportData binding value into a printable WPF FlowDocument holding a calibration report.
 * Convert picks one of two layouts. If Co2 and its calibration history are both present, it builds
 * a CO2 report. Otherwise, if Inert is present, it builds an inert-gas report. Otherwise it
 * returns an empty document. Both layouts stack blocks in the same order: logo, title, a device
 * data paragraph, then a creation-time and signature footer. The CO2 layout also adds two lists of
 * history entries split by calibration type. ConvertBack is not supported, so bindings must be
 * one-way.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zenvabex.Drivers.Core.Model.Dimes;
using Image = System.Windows.Controls.Image;
using List = System.Windows.Documents.List;
using Run = System.Windows.Documents.Run;

namespace RALVELIX.Converters;

/// <summary>
/// Holds no state: each Convert call builds a new document and a new logo bitmap, so nothing is
/// shared between bindings or calls.
/// </summary>
public class ObjectToReportConverter : IValueConverter
{
    /// <summary>
    /// The culture argument is ignored. Numbers and history dates are formatted with the invariant
    /// culture, while targetType and parameter are not read at all.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A wrong type or null gives null here. Every later access is either null-conditional or
        // behind a guard, so a bad value yields an empty document rather than an exception.
        var vm = value as Models.ReportData;

        // Created up front so that every path, including those with no data, returns a document
        // and never null.
        var flowDocument = new FlowDocument();

        // The logo comes from a pack URI into the RALVELIX assembly's resources. UriSource must be
        // set between BeginInit and EndInit, and the bitmap is built even when neither report is
        // produced.
        var logo = new BitmapImage();
        logo.BeginInit();
        logo.UriSource = new Uri("pack://application:,,,/RALVELIX;component/Images/Dimes-logo-big.bmp");
        logo.EndInit();

        // CO2 takes priority: when Co2 and its history are set, Inert is never looked at. When Co2
        // is set but the history is null, control falls through to the inert check. An entry lands
        // in a list only if its CalibrationType is Empty or Full, so entries of any other type
        // appear in neither list. An entry with no Date shows "Date error".
        if (vm?.Co2 != null)
        {
            #region CO2

            //An empty calibration history still gives the device information, with empty lists
            if (vm.Co2CalibrationHistoryCollection != null)
            {
                //Create the empty iter calibration history list
                var myEmptyList = new List();

                //Filter the calibration history and find all ITER calibration

                (from message in vm.Co2CalibrationHistoryCollection where message.CalibrationType is CalibrationTypeEnum.Empty select message)
                    .ToList()
                    .ForEach(x =>
                    {
                        //Convert the date
                        var date = x.Date?.ToString("dddd dd MMM yyyy HH:mm", CultureInfo.InvariantCulture) ??
                                   "Date error";

                        //Add the ITER entry to the list
                        myEmptyList.ListItems.Add(new ListItem(new Paragraph
                        {
                            FontSize = 12,
                            FontFamily = new FontFamily("Calibri"),
                            Inlines =
                            {
                                new Run(
                                    $"Calibrator ID :\t{x.Id.ToString(CultureInfo.InvariantCulture)}\nDate :\t\t{date}\nRC :\t\t{x.ActRc.ToString(CultureInfo.InvariantCulture)}\nAlarm :\t\t{x.AlarmSet.ToString(CultureInfo.InvariantCulture)}\nWeight :\t\t{x.CalKg.ToString(CultureInfo.InvariantCulture)}\nPercentage :\t{x.CalPerc.ToString(CultureInfo.InvariantCulture)}"),
                                new LineBreak()
                            }
                        }));
                    });

                //Create the full iter calibration history list
                var myFullList = new List();

                //Filter the calibration history and find all FULL calibration

                (from message in vm.Co2CalibrationHistoryCollection where message.CalibrationType is CalibrationTypeEnum.Full select message)
                    .ToList()
                    .ForEach(x =>
                    {
                        //Convert the date
                        var date = x.Date?.ToString("dddd dd MMM yyyy HH:mm", CultureInfo.InvariantCulture) ??
                                   "Date error";

                        //Add the FULL entry to the list
                        myFullList.ListItems.Add(new ListItem(new Paragraph
                        {
                            FontSize = 12,
                            FontFamily = new FontFamily("Calibri"),
                            Inlines =
                            {
                                new Run(
                                    $"Calibrator ID :\t{x.Id.ToString(CultureInfo.InvariantCulture)}\nDate :\t\t{date}\nRC :\t\t{x.ActRc.ToString(CultureInfo.InvariantCulture)}\nAlarm :\t\t{x.AlarmSet.ToString(CultureInfo.InvariantCulture)}\nWeight :\t\t{x.CalKg.ToString(CultureInfo.InvariantCulture)}\nPercentage :\t{x.CalPerc.ToString(CultureInfo.InvariantCulture)}"),
                                new LineBreak()
                            }
                        }));
                    });

                #region Create the flowDocument

                //Add logo
                flowDocument.Blocks.Add(new Paragraph
                {
                    FontSize = 20,
                    FontFamily = new FontFamily("Calibri"),
                    TextAlignment = TextAlignment.Center,
                    Inlines =
                    {
                        new Image
                        {
                            // With Image's default Uniform stretch, the bitmap keeps its aspect
                            // ratio inside the 200 by 80 box.
                            Source = logo,
                            Width = 200,
                            Height = 80,
                            Margin = new Thickness(0, 0, 0, 0)
                        }
                    }
                });

                //Add title
                flowDocument.Blocks.Add(new Paragraph
                {
                    FontSize = 20,
                    FontFamily = new FontFamily("Calibri"),
                    TextAlignment = TextAlignment.Left,
                    Inlines =
                    {
                        new Bold(new Underline(new Run("Dimes calibration report")))
                    }
                });

                // Add information data
                flowDocument.Blocks.Add(new Paragraph
                {
                    FontSize = 12,
                    FontFamily = new FontFamily("Calibri"),
                    Inlines =
                    {
                        new Run("Dimes ID :\t" + vm.Co2.IdDimes + "\n"),
                        new Run(
                            $"Last config. date :\t{vm.Co2.LastConfigurationDateTime}\n"),
                        new Run("Medium :\t\t" + vm.Co2.Medium + "\n"),
                        new Run(
                            "Actual level :\t" + vm.Co2.Level.ToString(CultureInfo.InvariantCulture) + " %\n"),
                        new Run(
                            "Base weight :\t" + vm.Co2.NominalFillingQuantity.ToString(CultureInfo.InvariantCulture) + " kg\n"),
                        new Run(
                            "Actual weight :\t" + vm.Co2.Mass.ToString(CultureInfo.InvariantCulture) + " kg\n"),
                        new Run(
                            "Alarm :\t\t" + vm.Co2.MainAlarm.ToString(CultureInfo.InvariantCulture) + " %\n")
                    }
                });

                // Add underlined bold text : "Empty calibration history"
                flowDocument.Blocks.Add(new Paragraph
                {
                    FontSize = 14,
                    FontFamily = new FontFamily("Calibri"),
                    Inlines =
                    {
                        new Bold(new Underline(new Run("Empty calibration history :")))
                    }
                });

                // Add calibration history data
                flowDocument.Blocks.Add(myEmptyList);

                // Add underlined bold text : "Full calibration history"
                flowDocument.Blocks.Add(new Paragraph
                {
                    FontSize = 14,
                    FontFamily = new FontFamily("Calibri"),
                    Inlines =
                    {
                        new Bold(new Underline(new Run("Full calibration history :")))
                    }
                });

                // Add calibration history data
                flowDocument.Blocks.Add(myFullList);

                // Add creation date "Creation date of the document : __/__/____  ||  __ : __"
                flowDocument.Blocks.Add(new Paragraph
                {
                    FontSize = 12,
                    FontFamily = new FontFamily("Calibri"),
                    Inlines =
                    {
                        new LineBreak(),
                        new LineBreak(),
                        new Run(
                            $"Creation date of the document : {DateTime.Now.ToString("dd MMM yyyy HH:mm", CultureInfo.InvariantCulture)}\n"),
                        new Run("Signature :")
                    }
                });

                #endregion

                // Returning here keeps the inert layout from being appended to a CO2 report. An
                // empty history still reaches this point, giving both headings with empty lists.
                // The footer time is local DateTime.Now at conversion.
                return flowDocument;
            }

            #endregion
        }

        // Reached when Co2 is null or its history is null. With no Inert data either, the caller
        // gets the empty document.
        if (vm?.Inert == null)
            return flowDocument;

        #region Inert

        //Add logo to the report
        flowDocument.Blocks.Add(new Paragraph
        {
            FontSize = 20,
            FontFamily = new FontFamily("Calibri"),
            TextAlignment = TextAlignment.Center,
            Inlines =
            {
                new Image
                {
                    // The inert layout has no calibration lists. Its data paragraph reads Content
                    // as the level and CylinderVolume as the base weight, and adds a Pre-alarm
                    // line. Last config. date goes through string interpolation, so it uses the
                    // current culture, unlike the invariant numbers.
                    Source = logo,
                    Width = 200,
                    Height = 80,
                    Margin = new Thickness(0, 0, 0, 0)
                }
            }
        });

        // Add title
        flowDocument.Blocks.Add(new Paragraph
        {
            FontSize = 20,
            FontFamily = new FontFamily("Calibri"),
            TextAlignment = TextAlignment.Left,
            Inlines =
            {
                new Bold(new Underline(new Run("Dimes calibration report")))
            }
        });

        // Add data
        flowDocument.Blocks.Add(new Paragraph
        {
            FontSize = 12,
            FontFamily = new FontFamily("Calibri"),
            Inlines =
            {
                new Run("Dimes ID :\t" + vm.Inert.IdDimes + "\n"),
                new Run(
                    $"Last config. date :\t{vm.Inert.LastConfigDate}\n"),
                new Run(
                    $"Medium :\t\t{vm.Inert.Medium}\n"),
                new Run(
                    "Actual level :\t" + vm.Inert.Content.ToString(CultureInfo.InvariantCulture) + " %\n"),
                new Run(
                    "Base weight :\t" + vm.Inert.CylinderVolume.ToString(CultureInfo.InvariantCulture) + " kg\n"),
                new Run(
                    "Actual weight :\t" + vm.Inert.Mass.ToString(CultureInfo.InvariantCulture) + " kg\n"),
                new Run(
                    "Alarm :\t\t" + vm.Inert.MainAlarm.ToString(CultureInfo.InvariantCulture) + " %\n"),
                new Run(
                    "Pre-alarm :\t" + vm.Inert.PreAlarm.ToString(CultureInfo.InvariantCulture) + " %\n")
            }
        });

        // Add creation date "Creation date of the document : __/__/____  ||  __ : __"
        flowDocument.Blocks.Add(new Paragraph
        {
            FontSize = 12,
            FontFamily = new FontFamily("Calibri"),
            Inlines =
            {
                new LineBreak(),
                new LineBreak(),
                new Run(
                    $"Creation date of the document : {DateTime.Now.ToString("dd MMM yyyy HH:mm", CultureInfo.InvariantCulture)}\n"),
                new Run("Signature :")
            }
        });

        #endregion

        // Ends with the same creation-time and signature footer as the CO2 report, stamped at
        // conversion time.
        return flowDocument;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A report can't be turned back into ReportData, so a TwoWay or OneWayToSource binding
        // that reaches this throws.
        throw new NotImplementedException();
    }
}
