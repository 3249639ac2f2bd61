/*
 * Loads a file of run reports and turns each run's named reports into a RunResults view model with
 * tables and frozen chart images for a WPF results view. LoadFromFile clears the list, records the
 * file's folder, parses the XML into a new generator and passes it to BuildRunRows. BuildRunRows
 * appends one RunResults per generator report, in generator order, looking up each run's reports
 * by name. When a report is missing, the matching table stays empty or the matching chart stays
 * unset. The first run hides the additional buttons and its station chart shows every run; the bar
 * charts built for one run share one vertical scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IstraReportGenerator;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.IO;
using System.Xml;
using Additionals;
using WpfResultsViewModel;

/// <summary>
/// Each element holds one run's results in the order of generator.reports; when the list starts
/// empty, an element's index equals its runNumber.
/// </summary>
public sealed class RunReportCollection : List<RunResults>
{
    /// <summary>
    /// Folder of the file given to LoadFromFile; it stays empty until a load gets past the
    /// existence check.
    /// </summary>
    public string ReportDirectory = String.Empty;

    /// <summary>
    /// Set only by LoadFromFile; calling BuildRunRows directly with another generator leaves this
    /// field unchanged.
    /// </summary>
    public IstraReportGenerator.IstraReportGenerator ReportGenerator;

    /// <summary>
    /// Replaces the whole collection with the runs in the file at path, in this order: check the
    /// file, record its folder, parse it, build the rows.
    /// </summary>
    public void LoadFromFile(string path)
    {
        // Clearing before the existence check means a missing file leaves the collection empty
        // instead of holding the previous load's runs.
        Clear();
        FileInfo fileInfo = new FileInfo(path);
        if (!fileInfo.Exists)
        {
            // Callers get a plain Exception whose message carries only the path, not a
            // FileNotFoundException.
            throw new Exception("Файл " + path);
        }
        // Set before parsing, so a parse failure still leaves ReportDirectory pointing at the new
        // file's folder.
        ReportDirectory = fileInfo.DirectoryName;
        Clear();
        XmlDocument xmlDoc = XmlHelper.LoadDocument(path);
        // A new generator is made for each load and stored in the field before the rows are built,
        // so no report from an earlier file survives.
        ReportGenerator = new IstraReportGenerator.IstraReportGenerator(-1, -1);
        ReportGenerator.LoadFromXml(xmlDoc.DocumentElement);
        // Rows are appended after the Clear, so the run numbers start at 0.
        BuildRunRows(ReportGenerator);
    }

    /// <summary>
    /// Appends one RunResults per entry of generator.reports and never clears first. Run numbers
    /// come from Count, so calling this on a non-empty list continues from the existing count. Only
    /// the first generator report hides the additional buttons and draws the all-runs station
    /// chart.
    /// </summary>
    public void BuildRunRows(IstraReportGenerator.IstraReportGenerator generator)
    {
        foreach (IstraReportGenerator.RunReport reportRun in generator.reports)
        {
            RunResults runResults = new RunResults();
            runResults.SetLabel(reportRun.FileName);
            runResults.isBadRun = reportRun.isBadRun;
            runResults.rundomStartValue = reportRun.RundomNumberGeneratorFirstNumber;
            // Count is read before the Add at the end, so in an empty list the first run gets 0
            // and the second gets 1. These numbers become the "v" labels of the station chart.
            runResults.runNumber = Count;
            runResults.SetBadCount(reportRun.BadTrainsCount);
            // The delay is divided by 60 and rounded to two places, so 135 becomes 2.25.
            runResults.SetBadRate(Math.Round(reportRun.VagonDelayForStation / 60, 2));
            // This is a reference comparison with the first report. Only that run hides the
            // additional buttons.
            if (generator.reports[0] == reportRun)
            {
                runResults.additionalButtonsVisibility = Visibility.Collapsed;
            }
            else
            {
                runResults.additionalButtonsVisibility = Visibility.Visible;
            }
            /// Поезда
            IstraReportGenerator.Report trainReport = reportRun.reports.GetByName("MainData");
            // A MainData report with fewer than six rows adds nothing here, and rows after the
            // sixth are ignored. Each row shows only its first value, rounded to one place.
            if (trainReport != null && trainReport.Count >= 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    runResults.arrivalDepartureTable.Add(new WpfResultsViewModel.ArrDepTableRow(trainReport[i].Name,
                                                            Math.Round(trainReport[i].Values[0], 1)));
                }
            }
            /// формирование/расформирование
            IstraReportGenerator.Report trainReport2 = reportRun.reports.GetByName("MainData_style1");
            // The same MainData_style1 report feeds two tables: rows 0 to 3 go here and rows 4 and
            // 5 go to the loading table below. Each part needs at least six rows, so a shorter
            // report fills neither table.
            if (trainReport2 != null && trainReport2.Count >= 6)
            {
                for (int i = 0; i < 4; i++)
                {
                        runResults.formingDecapsulationTable.Add(new WpfResultsViewModel.ArrDepTableRow(trainReport2[i].Name,
                                                                Math.Round(trainReport2[i].Values[0], 1)));
                }
            }
            /// формирование/расформирование
            IstraReportGenerator.Report trainReport3 = reportRun.reports.GetByName("MainData_style1");
            if (trainReport3 != null && trainReport3.Count >= 6)
            {
                // Only rows 4 and 5 are taken, the rest of the six-row block checked above.
                for (int i = 4; i < 6; i++)
                {
                    runResults.loadingUnloadingTable.Add(new WpfResultsViewModel.ArrDepTableRow(trainReport3[i].Name,
                                                            Math.Round(trainReport3[i].Values[0], 1)));
                }
            }

            // Stays null when the run has no SubstructureSpots report. A null series adds nothing
            // to the shared chart scale and leaves additionalDataGraph unset.
            BarSeries prostoiData = null;
            IstraReportGenerator.Report trainReport4 = reportRun.reports.GetByName("SubstructureSpots");
            /// данные для графика простоев по подразделениям
            if (trainReport4 != null)
            {
                prostoiData = new BarSeries();
                prostoiData.LeftLabel = "Подразделения";
                prostoiData.RightLabel = "Простои, час:мин";

                // The first pass finds the largest Values[5] among the "Поезда" rows. Because the
                // search starts at 0, the max is never negative.
                double max = 0;
                foreach (var row in trainReport4)
                {
                    if (row.Group == "Поезда")
                    {
                        max = max < row.Values[5] ? row.Values[5] : max;
                    }
                }

                foreach (var row in trainReport4)
                {
                    if (row.Group == "Поезда")
                    {
                        /// класс цветовой дифференциации
                        Bar.BarStyle cc = Bar.BarStyle.Gray;
                        // Colour bands are set relative to that max. With max 200, a value of 50
                        // (at most 60) is Green, 100 (at most 120) is Yellow and 150 stays Gray.
                        // When max is 0, any value of 0 or less is Green.
                        if (row.Values[5] <= max * 0.3)
                        {
                            cc = Bar.BarStyle.Green;
                        }
                        else if (row.Values[5] <= max * 0.6)
                        {
                            cc = Bar.BarStyle.Yellow;
                        }

                        // Bar height is Values[5] divided by 60 and rounded to two places: 90
                        // gives 1.5.
                        prostoiData.Add(new Bar(row.Name,
                                                        Math.Round(row.Values[5] / 60, 2),
                                                        cc));
                    }
                }
            }

            // The additional table is shown only when at least one "Поезда" row exists; otherwise
            // it is collapsed.
            bool additionalDataVisibility = false;
            IstraReportGenerator.Report substructureSpots = reportRun.reports.GetByName("SubstructureSpots");
            if (substructureSpots != null)
            {
                foreach (var row in substructureSpots)
                {
                    if (row.Group == "Поезда")
                    {
                        additionalDataVisibility = true;
                        // The columns take Values 2, 1, 4 and 3 in that order, then Values[5]
                        // divided by 60, each rounded to two places.
                        runResults.additionalDataTable.Add(new WpfResultsViewModel.AdditionalTableRow(row.Name,
                                                            Math.Round(row.Values[2], 2), Math.Round(row.Values[1], 2),
                                                            Math.Round(row.Values[4], 2), Math.Round(row.Values[3], 2),
                                                            Math.Round(row.Values[5] / 60, 2)));
                    }
                }
            }
            runResults.additionalTableVisibility = additionalDataVisibility ? Visibility.Visible : Visibility.Collapsed;

            IstraReportGenerator.Report trainDepReport = reportRun.reports.GetByName("TransTotalCountGroup");
            if (trainDepReport != null)
            {
                foreach (var row in trainDepReport)
                {
                    if (row.Group == "Поступило")
                    {
                        runResults.arrivalTable.Add(new WpfResultsViewModel.ArrDepTableRow(row.Name, Math.Round(row.Values[0], 1)));
                    }
                    else if (row.Group == "Отправлено")
                    {
                        runResults.departureTable.Add(new WpfResultsViewModel.ArrDepTableRow(row.Name, Math.Round(row.Values[0], 1)));
                    }
                }
            }

            IstraReportGenerator.Report removedReport = reportRun.reports.GetByName("TransRemovedCount");
            if (removedReport != null)
            {
                foreach (var row in removedReport)
                {
                    // Only rows with a positive first value are listed. A non-empty Text adds a
                    // note, otherwise the note is an empty string.
                    if (row.Values[0] > 0)
                    {
                        runResults.removedTable.Add(new WpfResultsViewModel.RemovedTableRow(row.Name, Math.Round(row.Values[0], 1), row.Text != String.Empty ? "Из них объемное окно: " + row.Text : String.Empty));
                    }
                }
            }

            // This only collapses the table. When rows exist, the visibility keeps whatever value
            // RunResults already holds.
            if (runResults.removedTable.Count == 0)
            {
                runResults.removedTableVisibility = Visibility.Collapsed;
            }

            /// доля подразделения в суммарном простое
            IstraReportGenerator.Report restypeReport = reportRun.reports.GetByName("RESTYPE");
            IstraReportGenerator.Report substructureSpots2 = reportRun.reports.GetByName("SubstructureSpots");
            /// данные для графика доли подразделений в суммарном простое
            IstraReportGenerator.Report additionalSubUnitsReport = substructureSpots2 != null ? substructureSpots2.GetAdditionalReportByName("groupSubstructureSpots") : null;
            // Child rows come from the additional report attached to SubstructureSpots. Without
            // it, the weak-point rows get no children.
            if (substructureSpots2 != null)
            {
                // -1 means not set yet. The first qualifying row's Values[0]+Values[2] becomes the
                // 100% reference for every later row.
                double allProstoi = -1d;

                foreach (var row in substructureSpots2)
                {
                    // "Опер. задержки" rows are left out, and so are rows whose first three values
                    // sum to 0.
                    if (!(row.Group == "Опер. задержки"))
                    {
                        if (row.Values[0] + row.Values[1] + row.Values[2] != 0)
                        {
                            // The lookup is by unit name; when no match is found, or the run has
                            // no resource-type report, the last column shows "н/д".
                            var row2 = restypeReport != null ? restypeReport.GetByName(row.Name) : null;
                            
                            // With a first qualifying row of Values[0]=30 and Values[2]=90,
                            // allProstoi is 120, so that row shows 75% and 25%. A later row with
                            // Values[2]=60 and Values[0]=0 then shows 50% and 0%. A reference of 0
                            // gives 0% instead of dividing by zero.
                            if (allProstoi == -1d)
                            {
                                allProstoi = (row.Values[0] + row.Values[2]);
                            }

                            // The average column is Values[0] divided by the count in Values[1];
                            // it shows "н/д" when the count is 0. Tag and Tag2 keep the source
                            // rows so the view can reach them.
                            var subrow = new WpfResultsViewModel.WeakPointsTableRow(row.Name, 
                                                                                    allProstoi == 0 ? 0 : row.Values[2] / allProstoi * 100,
                                                                                    allProstoi == 0 ? 0 : row.Values[0] / allProstoi * 100,
                                                                                    TimeFormat.GetMinutesByDouble(row.Values[0]),
                                                                                    TimeFormat.GetMinutesByDouble(row.Values[0] + row.Values[2]),
                                                                                    row.Values[1] == 0 ? "н/д" : TimeFormat.GetMinutesByDouble(row.Values[0] / row.Values[1]),
                                                                                    row2 != null ? TimeFormat.GetMinutesByDouble(row2.Values[0]) : "н/д")
                            {
                                Tag = row,
                                Tag2 = row2
                            };

                            runResults.structureWeakPointsTable.Add(subrow);
                            /// дополнительные данные
                            if (additionalSubUnitsReport != null)
                            {
                                // Reset for each parent row, so each unit's children are scaled
                                // against that unit's first non-zero child, the same way as the
                                // parent list.
                                double subProstoi = -1d;

                                foreach (var row3 in additionalSubUnitsReport)
                                {
                                    // Children are matched by Group equal to the parent's Name.
                                    // The whole additional report is scanned again for every
                                    // parent.
                                    if(row3.Group == row.Name)
                                    {
                                        if (row3.Values[0] + row3.Values[2] != 0)
                                        {
                                            if (subProstoi == -1d)
                                            {
                                                subProstoi = (row3.Values[0] + row3.Values[2]);
                                            }

                                            var subrow3 = new WpfResultsViewModel.WeakPointsTableRow(row3.Name,
                                                                                    subProstoi == 0 ? 0 : row3.Values[2] / subProstoi * 100,
                                                                                    subProstoi == 0 ? 0 : row3.Values[0] / subProstoi * 100,
                                                                                    TimeFormat.GetMinutesByDouble(row3.Values[0]),
                                                                                    TimeFormat.GetMinutesByDouble(row3.Values[0] + row3.Values[2]),
                                                                                    row3.Values[1] == 0 ? "н/д" : TimeFormat.GetMinutesByDouble(row3.Values[0] / row3.Values[1]),
                                                                                    string.Empty)
                                            {
                                                Tag = row3
                                            };

                                            subrow.additionalRows.Add(subrow3);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// доля технологии в суммарном простое
            IstraReportGenerator.Report techOperReport = reportRun.reports.GetByName("TECHOPER");
            IstraReportGenerator.Report substructureSpots3 = reportRun.reports.GetByName("SubstructureSpots");
            IstraReportGenerator.Report additionalSubUnitsReport2 = substructureSpots3 != null ? substructureSpots3.GetAdditionalReportByName("groupTECHOPER") : null;

            // Technology rows use the first row with a non-zero Values[0] as the reference. If
            // that value is 200, a later row with 50 shows 25%. Rows with 0 are skipped.
            if (techOperReport != null)
            {
                double allProstoi = -1d;

                foreach (var row in techOperReport)
                {
                    if (row.Values[0] != 0)
                    {
                        if (allProstoi == -1d)
                        {
                            allProstoi = row.Values[0];
                        }

                        // The second share is an empty string, and count is Values[1] rounded to
                        // one place.
                        var subrow = new WpfResultsViewModel.WeakPointsTableRow(row.Name,
                                                                                allProstoi == 0 ? 0 : row.Values[0] / allProstoi * 100,
                                                                                "",
                                                                                TimeFormat.GetMinutesByDouble(row.Values[0]),
                                                                               row.Values[1] == 0 ? "н/д" : TimeFormat.GetMinutesByDouble(row.Values[0] / row.Values[1]))
                        {
                            count = Math.Round(row.Values[1], 1).ToString(),
                            Tag = row
                        };
                        
                        runResults.technologyWeakPointsTable.Add(subrow);

                        /// дополнительные данные
                        if (additionalSubUnitsReport2 != null)
                        {
                            // Reset for each technology row, so each row's children are scaled
                            // against its own first non-zero child.
                            double subProstoi = -1d;

                            foreach (var row3 in additionalSubUnitsReport2)
                            {
                                if (row3.Group == row.Name)
                                {
                                    if (row3.Values[0] != 0)
                                    {
                                        if (subProstoi == -1d)
                                        {
                                            subProstoi = (row3.Values[0]);
                                        }

                                        var subrow3 = new WpfResultsViewModel.WeakPointsTableRow(row3.Name,
                                                                                subProstoi == 0 ? 0 : row3.Values[0] / subProstoi * 100,
                                                                                "",
                                                                                TimeFormat.GetMinutesByDouble(row3.Values[0]),
                                                                                row3.Values[1] == 0 ? "н/д" : TimeFormat.GetMinutesByDouble(row3.Values[0] / row3.Values[1]))
                                        {
                                            Tag = row3
                                        };

                                        subrow.additionalRows.Add(subrow3);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #region Обощенные подразделения

            IstraReportGenerator.Report subOperReport = reportRun.reports.GetByName("BasedSubstructureOper");
            if (subOperReport != null)
            {
                // subName holds the group of the last row shown. For groups A, A, B the labels are
                // "A", "", "B", so a group name appears only on the first row of each unbroken run
                // of that group. Skipped zero rows leave subName unchanged.
                string subName = string.Empty;
                double allProstoi = -1d;

                foreach (var row in subOperReport)
                {
                    if (row.Values[0] != 0)
                    {
                        if (allProstoi == -1d)
                        {
                            // This uses the same first-row reference as the technology table.
                            allProstoi = row.Values[0];
                        }

                        string subNameCurrent;
                        if (row.Group == subName)
                        {
                            subNameCurrent = string.Empty;
                        }
                        else
                        {
                            subName = row.Group;
                            subNameCurrent = subName;
                        }

                        // The group label comes first. The second share is fixed at 0 with empty
                        // text.
                        var subrow = new WpfResultsViewModel.ExtendWeakPointsTableRow(subNameCurrent, row.Name,
                                                                                allProstoi == 0 ? 0 : row.Values[0] / allProstoi * 100,
                                                                                0, "",
                                                                                TimeFormat.GetMinutesByDouble(row.Values[0]),
                                                                               row.Values[1] == 0 ? "н/д" : TimeFormat.GetMinutesByDouble(row.Values[0] / row.Values[1]))
                        {
                            count = Math.Round(row.Values[1], 1).ToString(),
                            Tag = row
                        };

                        runResults.generalizedSubsystemTechnologyWeakPointsTable.Add(subrow);
                    }
                }
            }
            #endregion

            #region Загрузка ресурсов
            IstraReportGenerator.Report spotsReport = reportRun.reports.GetByName("SubstructureSpots");
            IstraReportGenerator.Report subsystemsResourceReport = reportRun.reports.GetByName("RESTYPE");

            // Each share is minutes as a percent of a 1440-minute day, rounded up: 360 minutes
            // gives 25 and 361 gives 26, because 25.07 rounds up. Rows whose three shares sum to 0
            // are dropped.
            if (subsystemsResourceReport != null)
            {
                foreach (var row in subsystemsResourceReport)
                {
                    // A missing match, or a run without the substructure report, leaves the last
                    // column as "н/д".
                    var row2 = spotsReport != null ? spotsReport.GetByName(row.Name) : null;
                    double t1 = Math.Ceiling(row.Values[2] / (24 * 60) * 100);
                    double t2 = Math.Ceiling(row.Values[3] / (24 * 60) * 100);
                    double t3 = Math.Ceiling(row.Values[1] / (24 * 60) * 100);
                    if(t2 + t1 + t3 != 0)
                    {
                        // The percents t1, t2 and t3 come from Values 2, 3 and 1. The time columns
                        // follow the same order, then Values[0]. The last column is that unit's
                        // Values[0]+Values[2] from SubstructureSpots.
                        var subrow = new WpfResultsViewModel.ResourceLoadTableRow(row.Name, t1, t2, t3,
                                                                                TimeFormat.GetMinutesByDouble(row.Values[2]),
                                                                                TimeFormat.GetMinutesByDouble(row.Values[3]),
                                                                                TimeFormat.GetMinutesByDouble(row.Values[1]),
                                                                                TimeFormat.GetMinutesByDouble(row.Values[0]),
                                                                                row2 != null ? TimeFormat.GetMinutesByDouble(row2.Values[0] + row2.Values[2]) : "н/д")
                        {
                            Tag = row,
                            Tag2 = row2
                        };
                        runResults.resourceLoadTable.Add(subrow);
                    }
                }
            }

            #endregion

            #region Достоверность
            // Built for every run, unlike the other bar series, so every run gets a station chart
            // and a non-zero entry in the shared scale.
            BarSeries reliebilityProstoiData = null;
            reliebilityProstoiData = new BarSeries();
            reliebilityProstoiData.LeftLabel = "Прогоны";
            reliebilityProstoiData.RightLabel = "Простои, час:мин";
            // The first run gets one bar per run: "исх." for index 0 and "v" plus the index for
            // the rest, Gray when BadTrainsCount is positive and Green otherwise. Every other run
            // gets a single bar for itself, coloured from isBadRun.
            if (generator.reports[0] == reportRun)
            {
                for (int i = 0; i < generator.reports.Count; i++)
                {
                    string reportName = i == 0 ? "исх." : "v" + i.ToString();

                    if (generator.reports[i].BadTrainsCount > 0)
                    {
                        reliebilityProstoiData.Add(new Bar(reportName,
                                                        Math.Round(generator.reports[i].VagonDelayForStation / 60, 2),
                                                        Bar.BarStyle.Gray));
                    }
                    else
                    {
                        reliebilityProstoiData.Add(new Bar(reportName,
                                                        Math.Round(generator.reports[i].VagonDelayForStation / 60, 2),
                                                        Bar.BarStyle.Green));
                    }
                }
            }
            else
            {
                // данные для графика простоев станции
                if (runResults.isBadRun)
                {
                    reliebilityProstoiData.Add(new Bar("v" + runResults.runNumber.ToString(),
                                                        Math.Round(reportRun.VagonDelayForStation / 60, 2),
                                                        Bar.BarStyle.Gray));
                }
                else
                {
                    reliebilityProstoiData.Add(new Bar("v" + runResults.runNumber.ToString(),
                                                        Math.Round(reportRun.VagonDelayForStation / 60, 2),
                                                        Bar.BarStyle.Green));
                }
            }
            #endregion

            #region по паркам

            BarSeries prostoiByParkData = null;
            IstraReportGenerator.Report parksReport = reportRun.reports.GetByName("SubstructureSpots");
            if (parksReport != null)
            {
                prostoiByParkData = new BarSeries();
                prostoiByParkData.LeftLabel = "Парки";
                prostoiByParkData.RightLabel = "Простои, час:мин";
                // The point series exists only inside this block and feeds only arrDepByParkGraph.
                var arrDepByParkData = new PointSeries();
                arrDepByParkData.SecondLabel = "Парки";
                arrDepByParkData.FirstLabel = "Количество:";
                // The park max is taken over rows whose name contains "ПАРК_". The colour bands
                // below match the substructure chart.
                double max = 0;
                foreach (var row in parksReport)
                {
                    if (row.Name.IndexOf("ПАРК_") >= 0)
                    {
                        max = max < row.Values[5] ? row.Values[5] : max;
                    }
                }
                foreach (var row in parksReport)
                {
                    if (row.Name.IndexOf("ПАРК_") >= 0)
                    {
                        // A park gets a bar only when Values[5] is positive and a point only when
                        // Values[1]+Values[3] is positive, so the two charts can list different
                        // parks.
                        if (row.Values[5] > 0)
                        {
                            /// класс цветовой дифференциации
                            Bar.BarStyle cc = Bar.BarStyle.Gray;
                            if (row.Values[5] <= max * 0.3)
                            {
                                cc = Bar.BarStyle.Green;
                            }
                            else if (row.Values[5] <= max * 0.6)
                            {
                                cc = Bar.BarStyle.Yellow;
                            }

                            // The label drops as many leading characters as the prefix has.
                            prostoiByParkData.Add(new Bar(row.Name.Substring("ПАРК_".Length),
                                                            Math.Round(row.Values[5] / 60, 2),
                                                            cc));
                        }
                        if (row.Values[1] + row.Values[3] > 0)
                        {
                            arrDepByParkData.Add(new DataPoint(row.Name.Substring("ПАРК_".Length),
                                                            row.Values[1], row.Values[3]));
                        }
                    }
                }

                // Rendered inside this block, so a run without SubstructureSpots keeps
                // arrDepByParkGraph unset.
                ChartRenderer gr = new ChartRenderer();
                runResults.arrDepByParkGraph = new DrawingImage(gr.Render(arrDepByParkData));
                // Freezing makes the image read-only, so it can be used from other threads and
                // needs no change tracking when bound.
                runResults.arrDepByParkGraph.Freeze();
            }

            #endregion

            #region ТО

            // A run without the "Resources" report gets no locomotive rows.
            IstraReportGenerator.Report resReport = reportRun.reports.GetByName("Resources");

            if (resReport != null)
            {
                IstraReportGenerator.Report resAdditionalReport = null;
                // Only the first additional report is used for the breakdown under each row.
                if (resReport.AdditionalReports.Count > 0)
                {
                    resAdditionalReport = resReport.AdditionalReports[0];
                }

                foreach (var row in resReport)
                {
                    // The two share columns are Values[1] and Values[2] as a percent of 1440
                    // minutes, not rounded, so 720 minutes gives 50. The third share is 0, and the
                    // last column is Values[4] rounded to one place.
                    var result = new WpfResultsViewModel.LocoLoadTableRow(row.Name,
                                                                    row.Values[1] / (24 * 60) * 100, row.Values[2] / (24 * 60) * 100,
                                                                    0,
                                                                    TimeFormat.GetMinutesByDouble(row.Values[1]),
                                                                    TimeFormat.GetMinutesByDouble(row.Values[2]),
                                                                    TimeFormat.GetMinutesByDouble(row.Values[3]),
                                                                    Math.Round(row.Values[4], 1).ToString())
                    {
                        Tag = row
                    };
                    runResults.locoLoadTable.Add(result);
                    // Reset for each parent row. The first matching child's Values[0]+Values[1]
                    // becomes that row's 100% reference.
                    double allSumResRes = -1;
                    if (resAdditionalReport != null)
                    {
                        foreach (var row2 in resAdditionalReport)
                        {
                            // A child belongs to the row whose Values[0] equals the child's Group
                            // parsed as a number. double.Parse follows the current culture and
                            // throws FormatException on a non-numeric Group.
                            if (row.Values[0] == double.Parse(row2.Group) &&
                                row2.Values[0] + row2.Values[1] != 0)
                            {
                                if (allSumResRes == -1)
                                {
                                    allSumResRes = (row2.Values[0] + row2.Values[1]);
                                }
                                var result2 = new WpfResultsViewModel.LocoLoadAdditionalTableRow(row2.Name,
                                            allSumResRes == 0 ? 0 : row2.Values[0] / allSumResRes * 100,
                                            allSumResRes == 0 ? 0 : row2.Values[1] / allSumResRes * 100,
                                            0,
                                            TimeFormat.GetMinutesByDouble(row2.Values[0]),
                                            TimeFormat.GetMinutesByDouble(row2.Values[1]))
                                {
                                    Tag = row2
                                };
                                result.additionalRows.Add(result2);
                            }
                        }
                    }
                }
            }

            #endregion

            #region простои по подразделениям
            // This is the shared vertical scale: the largest value across the station, park and
            // substructure series, never below 1. Maxima of 2.5, 4.1 and 0.8 give 4.1 for all
            // three charts, so they compare within one run; each run gets its own scale.
            double max2 = 1;

            if (reliebilityProstoiData != null)
            {
                max2 = Math.Max(reliebilityProstoiData.GetMaxValue(), max2);
            }

            if (prostoiByParkData != null)
            {
                max2 = Math.Max(prostoiByParkData.GetMaxValue(), max2);
            }

            if (prostoiData != null)
            {
                max2 = Math.Max(prostoiData.GetMaxValue(), max2);
            }

            // данные для графика простоев станции
            if (reliebilityProstoiData != null)
            {
                // Each chart gets its own builder, and all three use max2 as their top.
                BarChartDrawingBuilder gr = new BarChartDrawingBuilder();
                runResults.prostoiByStationGraph = new DrawingImage(gr.BuildChart(reliebilityProstoiData, max2));
                runResults.prostoiByStationGraph.Freeze();
            }

            if (prostoiByParkData != null)
            {
                BarChartDrawingBuilder gr = new BarChartDrawingBuilder();
                runResults.prostoiByParkGraph = new DrawingImage(gr.BuildChart(prostoiByParkData, max2));
                runResults.prostoiByParkGraph.Freeze();
            }

            if (prostoiData != null)
            {
                BarChartDrawingBuilder gr = new BarChartDrawingBuilder();
                runResults.additionalDataGraph = new DrawingImage(gr.BuildChart(prostoiData, max2));
                runResults.additionalDataGraph.Freeze();
            }
            #endregion

            #region суточный график

            IstraReportGenerator.Report arrivalReport = reportRun.reports.GetByName("TransTotalCountGroup");
            IstraReportGenerator.Report formReport = reportRun.reports.GetByName("Formation");

            if (arrivalReport != null)
            {
                // arrRow keeps the last matched target. A row whose Group is neither value reuses
                // the previous target, or is skipped if nothing has matched yet.
                WpfResultsViewModel.ByHoursTableRow arrRow = null;
                WpfResultsViewModel.ByHoursTableRow arrRow2 = new WpfResultsViewModel.ByHoursTableRow("Поступило ГРУЗ", new double[24]);
                WpfResultsViewModel.ByHoursTableRow arrRow3 = new WpfResultsViewModel.ByHoursTableRow("Поступило ПОРОЖН", new double[24]);

                // The rows are added before they are filled; their h arrays are then changed in
                // place, so the table sees the final sums.
                runResults.arrDepFormRasformByHoursTable.Add(arrRow2);
                runResults.arrDepFormRasformByHoursTable.Add(arrRow3);

                foreach (var row in arrivalReport)
                {
                    if (row.Group == "Поступило")
                    {
                        arrRow = arrRow2;
                    }
                    else if(row.Group == "Отправлено")
                    {
                        arrRow = arrRow3;
                    }

                    if (arrRow != null)
                    {
                        // Values[0] is skipped and Values[1] onward fill hours 0 onward. A row
                        // with more than 25 values runs past the 24-slot array and throws.
                        for (int i = 1; i < row.Values.Length; i++)
                        {
                            arrRow.h[i - 1] += row.Values[i];
                        }
                    }
                }
            }
            // The Formation rows go into the same table after the two arrival rows.
            if (formReport != null)
            {
                WpfResultsViewModel.ByHoursTableRow arrRow = null;
                WpfResultsViewModel.ByHoursTableRow arrRow2 = new WpfResultsViewModel.ByHoursTableRow("Сформировано ГРУЗ", new double[24]);
                WpfResultsViewModel.ByHoursTableRow arrRow3 = new WpfResultsViewModel.ByHoursTableRow("Сформировано ПОРОЖН", new double[24]);

                runResults.arrDepFormRasformByHoursTable.Add(arrRow2);
                runResults.arrDepFormRasformByHoursTable.Add(arrRow3);

                foreach (var row in formReport)
                {
                    if (row.Group == "Сформировано")
                    {
                        arrRow = arrRow2;
                    }
                    else if (row.Group == "Расформировано")
                    {
                        arrRow = arrRow3;
                    }

                    if (arrRow != null)
                    {
                        for (int i = 1; i < row.Values.Length; i++)
                        {
                            arrRow.h[i - 1] += row.Values[i];
                        }
                    }
                }
            }

            // Rounding comes after all the sums, so the totals are not skewed by rounding each
            // part.
            foreach (var row in runResults.arrDepFormRasformByHoursTable)
            {
                for (int i = 0; i < row.h.Length; i++)
                {
                    row.h[i] = Math.Round(row.h[i], 2);
                }
            }

            #endregion

            #region Гистограмма

            IstraReportGenerator.Report operReport = reportRun.reports.GetByName("TECHOPER");
            
            if (operReport != null)
            {
                // Each TECHOPER row needs at least 52 values: delays use Values 4 to 27 and counts
                // use Values 28 to 51.
                var delayRow = new WpfResultsViewModel.ByHoursTableRow("Простой, мин.", new double[24]);
                var delayedTrainsRow = new WpfResultsViewModel.ByHoursTableRow("Задержано, составы", new double[24]);

                runResults.operationDelayHoursTable.Add(delayRow);
                runResults.operationDelayHoursTable.Add(delayedTrainsRow);

                foreach (var row in operReport)
                {
                    // All 24 hours are filled: delays use values 4 to 27 and counts use values
                    // 28 to 51.
                    for (int i = 4; i < 28; i++)
                    {
                        delayRow.h[i - 4] += row.Values[i];
                        delayedTrainsRow.h[i - 4] += row.Values[i + 24];
                    }
                }

                for (int i = 0; i < delayRow.h.Length; i++)
                {
                    // Delay sums are divided by 60 and rounded to one place, so 150 becomes 2.5.
                    // Train counts are only rounded to two places.
                    delayRow.h[i] = Math.Round(delayRow.h[i] / 60, 1);
                    delayedTrainsRow.h[i] = Math.Round(delayedTrainsRow.h[i], 2);
                }
            }

            #endregion

            #region Гистограмма вагонопотоков
            IstraReportGenerator.Report vagonCountReport = reportRun.reports.GetByName("SubstructureSpots");
            if (vagonCountReport != null)
            {
                foreach (var row in vagonCountReport)
                {
                    // Replace removes every "ПАРК_" in the name. The hours come from Values[6] to
                    // Values[29], each rounded to one place, and parks whose rounded hours sum to
                    // 0 are left out.
                    if (row.Name.IndexOf("ПАРК_ВЩ_") >= 0 || row.Name.IndexOf("ПАРК_") >= 0)
                    {
                        string name = row.Name.Replace("ПАРК_", string.Empty);
                        var row2 = new WpfResultsViewModel.ByHoursTableRow(name, new double[24]);
                        double cnt = 0;
                        for (int i = 0; i < row2.h.Length; i++)
                        {
                            row2.h[i] = Math.Round(row.Values[6 + i], 1);
                            cnt += row2.h[i];
                        }
                        if(cnt > 0)
                        {
                            runResults.vagonCountByHoursTable.Add(row2);
                        }
                    }
                }
            }
            #endregion

            #region Характеристики потоков
            IstraReportGenerator.Report flowsReport = reportRun.reports.GetByName("SubstructureSpots");

            if (flowsReport != null)
            {
                // maxProstoi is taken over every row of the report, not only the rows listed
                // below. With a max of 400, a row with 100 gets percentRed 25.
                double maxProstoi = -1;
                foreach (var row in flowsReport)
                {
                    if (maxProstoi == -1 || maxProstoi < row.Values[5])
                        maxProstoi = row.Values[5];
                }

                foreach (var row in flowsReport)
                {
                    // Only rows with some inflow or outflow, meaning a positive
                    // Values[1]+Values[3], become flow rows.
                    if (row.Values[1] + row.Values[3] > 0)
                    {
                        var flowRow = new WpfResultsViewModel.FlowsTableRow();
                        // The row is added before its fields are set. It is the same object, so
                        // the list sees the values set afterwards.
                        runResults.flowsTable.Add(flowRow);
                        flowRow.Tag = row;

                        flowRow.name = row.Name;
                        flowRow.percentRed = maxProstoi == 0 ? 0 : row.Values[5] / maxProstoi * 100;
                        flowRow.plusVagons = Math.Round(row.Values[1], 1);
                        flowRow.plusParties = Math.Round(row.Values[2], 1);
                        flowRow.minusVagons = Math.Round(row.Values[3], 1);
                        flowRow.minusParties = Math.Round(row.Values[4], 1);
                        flowRow.prostoi = Math.Round(row.Values[5] / 60, 2);
                    }
                }
            }

            // Replaces the list with a new one sorted by prostoi, largest first. OrderByDescending
            // is stable, so equal values keep report order.
            runResults.flowsTable = runResults.flowsTable.OrderByDescending(x => x.prostoi).ToList();
            #endregion

            // Added last, so Count stayed equal to this run's runNumber while it was being built.
            Add(runResults);
        }
    }
}
