/*
 * Converts a simulation results XML file into a list of per-run view models for a WPF results
 * screen. GenerateFromResultsXml checks that the file exists, records its directory and loads it
 * into a report generator. It then hands that generator to GenerateFromIstraReportGenerator. That
 * method walks the generator's run reports in order, copies the named reports of each run into
 * tables, bar graphs and hourly rows on a new runInfo, and appends it. The first run is treated
 * specially: its buttons are collapsed, and its station graph plots every run rather than only
 * itself. The three bar graphs of a run are drawn against one shared maximum so their scales
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;



using IstraReportGenerator;

using System.Xml;

using Additionals;

 
using WpfReportMaker;
using System.IO;
using System.Xml.Serialization;

 

namespace WpfResultsViewModel
{
    /// <summary>
    /// The list itself is the output: each element is one runInfo, and an element's position equals
    /// its runNumber when the list starts empty.
    /// </summary>
    public class runInfoList : List<runInfo>
    {
        /// <summary>
        /// Holds the generator built by GenerateFromResultsXml so its reports stay reachable after
        /// loading; GenerateFromIstraReportGenerator reads the generator it is given and never sets
        /// this field.
        /// </summary>
        public IstraReportGenerator.IstraReportGenerator reportGenerator;

        /// <summary>
        /// Directory of the last results file loaded; it stays empty until GenerateFromResultsXml
        /// succeeds and is not changed when the file is missing.
        /// </summary>
        public string path = "";

        /// <summary>
        /// Replaces the list contents with one runInfo per run found in the given results XML file;
        /// throws a plain Exception naming the file if it does not exist.
        /// </summary>
        public void GenerateFromResultsXml(string resultsXml)
        {
            // The list is emptied before the existence check, so a missing file leaves the list
            // empty rather than holding the previous results.
            Clear();
            FileInfo info = new FileInfo(resultsXml);
            if (!info.Exists)
            {
                throw new Exception("Не найден файл результатов " + resultsXml);
            }
            // Stored only after the existence check passes, so a failed call keeps the previous
            // directory.
            path = info.DirectoryName;
            this.Clear();
            XmlDocument doc = XmlHelper.LoadDocument(resultsXml);
            

             
            // A new generator is built on every call, so reports from an earlier load do not carry
            // over.
            reportGenerator = new IstraReportGenerator.IstraReportGenerator(-1, -1);
            reportGenerator.LoadFromXml(doc.DocumentElement);
             
            // The list was cleared above, so each run's runNumber (taken from Count) starts at 0
            // here.
            GenerateFromIstraReportGenerator(reportGenerator);
        }

        /// <summary>
        /// Appends one runInfo per entry of generator.reports, in order; it does not clear the
        /// list, so calling it on a non-empty list continues numbering from the current Count. Each
        /// block below looks a report up by name and fills its part only when the report exists.
        /// </summary>
        public void GenerateFromIstraReportGenerator(IstraReportGenerator.IstraReportGenerator generator)
        {
            foreach (var run in generator.reports)
            {
                runInfo info = new runInfo();
                info.FileName = run.FileName;
                info.isBadRun = run.isBadRun;
                info.rundomStartValue = run.RundomNumberGeneratorFirstNumber;
                // Count grows by one at the end of each iteration (this.Add at the bottom), so
                // this is the run's zero-based position; e.g. the third report gets 2 on an empty
                // list.
                info.runNumber = this.Count;
                info.badTrainsCount = run.BadTrainsCount;
                // Delay is divided by 60 and kept to two decimals, e.g. 150 becomes 2.5 and 100
                // becomes 1.67.
                info.vagonDelayForStation = Math.Round( run.VagonDelayForStation / 60d, 2) ;
                // Reference comparison with the first report; only that entry gets collapsed extra
                // buttons, and every later run shows them.
                if (generator.reports[0] == run)
                {
                    info.additionalButtonsVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    info.additionalButtonsVisibility = System.Windows.Visibility.Visible;
                }

                var arrDepSostavReport = run.reports.GetByName("Объемные показатели");
                // The first six rows are copied in report order, and only the first value of each
                // is used, rounded to one decimal; a report with fewer than six rows leaves this
                // table empty.
                if (arrDepSostavReport != null && arrDepSostavReport.Count >= 6)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        info.arrivalDepartureTable.Add(new ArrDepTableRow(arrDepSostavReport[i].Name, Math.Round(arrDepSostavReport[i].Values[0], 1)));
                    }
                }

                var formas = run.reports.GetByName("Грузовая работа");
                // Rows 0 to 3 go to this table and rows 4 and 5 go to the loading table below, so
                // both tables need at least six rows and otherwise stay empty.
                if (formas != null && formas.Count >= 6)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        info.formingDecapsulationTable.Add(new ArrDepTableRow(formas[i].Name, Math.Round(formas[i].Values[0], 1)));
                    }
                }

                var lunld = run.reports.GetByName("Грузовая работа");
                if (lunld != null && lunld.Count >= 6)
                {
                    // Uses the same report as the block above, taking only rows 4 and 5, so with
                    // six or more rows the two tables split the first six rows between them.
                    for (int i = 4; i <= 5; i++)
                    {
                        info.loadingUnloadingTable.Add(new ArrDepTableRow(lunld[i].Name, Math.Round(lunld[i].Values[0], 1)));
                    }
                }

                BarGraphData stData = null;
                // stData stays null when the report is missing, and the shared scale and graph
                // code at the end of the method then skip it.
                var flowDt = run.reports.GetByName("Потоки и простои");
                if (flowDt != null)
                {
                    stData = new BarGraphData();
                    stData.axisXtext = "простой вагонов";
                    stData.axisYtext = "показ.";
                    // The first pass finds the largest Values[5] among the matching group's rows;
                    // starting at 0 means negative values never raise it.
                    double max = 0;
                    foreach (var row in flowDt)
                    {
                        if (row.Group == "Доп. показатели")
                        {
                            max = (max < row.Values[5]) ? row.Values[5] : max;
                        }
                    }

                    foreach (var row in flowDt)
                    {
                        if (row.Group == "Доп. показатели")
                        {
                            BarGraphRow.Colors cl = BarGraphRow.Colors.Red;
                            // Colour is chosen relative to the group maximum: up to 30% is green,
                            // up to 60% orange, above that red. With max 100, values 25, 50 and 80
                            // give green, orange and red; with max 0, zero values are green.
                            if (row.Values[5] <= max * 0.3) cl = BarGraphRow.Colors.Green;
                            else if (row.Values[5] <= max * 0.6) cl = BarGraphRow.Colors.Orange;

                            // The bar height is Values[5] divided by 60 to two decimals, while the
                            // colour was chosen from the undivided value.
                            stData.Add(new BarGraphRow(row.Name, Math.Round(row.Values[5] / 60d, 2), cl));
                        }
                    }
                }

                {
                    // Tracks whether any row of the group was found, so the table can be collapsed
                    // when the report is missing or has none.
                    bool hasAdditionalRows = false;
                    {
                        var additionalReport = run.reports.GetByName("Потоки и простои");
                        if (additionalReport != null)
                        {
                            foreach (var row in additionalReport)
                            {
                                if (row.Group == "Доп. показатели")
                                {
                                    hasAdditionalRows = true;
                                    // Column order differs from value order: Values[2] comes
                                    // before Values[1] and Values[4] before Values[3]; the last
                                    // column is Values[5] divided by 60, as for the bar graph.
                                    info.additionalDataTable.Add(new AdditionalTableRow(row.Name,
                                        Math.Round(row.Values[2], 2), Math.Round(row.Values[1], 2),
                                        Math.Round(row.Values[4], 2), Math.Round(row.Values[3], 2),
                                        Math.Round(row.Values[5] / 60d, 2)));
                                }
                            }
                        }
                    }

                    info.additionalTableVisibility = (hasAdditionalRows) ? System.Windows.Visibility.Visible :
                        System.Windows.Visibility.Collapsed;
                }

                {
                    var report = run.reports.GetByName("Прибытие отправление поездов");
                    if (report != null)
                    {
                        foreach (var row in report)
                        {
                            // Rows whose group is neither of the two names are ignored; the first
                            // value is rounded to one decimal.
                            if (row.Group == "прибытие") info.arrivalTable.Add(new ArrDepTableRow(row.Name, Math.Round(row.Values[0], 1)));
                            else if (row.Group == "отправление") info.departureTable.Add(new ArrDepTableRow(row.Name, Math.Round(row.Values[0], 1)));
                        }
                    }
                }

                {
                    //непринятые поезда
                    var removedReport = run.reports.GetByName("Непринятые поезда");
                    if (removedReport != null)
                    {
                        foreach (var row in removedReport)
                        {
                            // Only rows with a positive count are listed; a non-empty Text is
                            // shown after the prefix, and an empty Text gives an empty string.
                            if (row.Values[0] > 0)
                                info.removedTable.Add(new RemovedTableRow(row.Name, Math.Round(row.Values[0], 1), (row.Text != "" ? "путей " + row.Text : "")));
                        }
                    }
                    // Only collapses; when rows exist, the visibility is left at whatever value
                    // runInfo already holds.
                    if (info.removedTable.Count == 0) info.removedTableVisibility = System.Windows.Visibility.Collapsed;
                }

                {
                    //загрузка устройств
                    var resourceLoadsRow = run.reports.GetByName("Загрузка устройств");

                    {
                        //загрузка структуры

                        var weakPointReport = run.reports.GetByName("\"Узкие места\" структуры");
                        // A missing structure report is skipped, together with its additional one.
                        var structAdditionalReport = weakPointReport != null ? weakPointReport.GetAdditionalReportByName(
                            "\"Узкие места\" структуры по операциям") : null;

                        if (weakPointReport != null)
                        {
                            // -1 marks "no reference yet"; the first row that passes the filters
                            // sets the denominator for every later row's percentages.
                            double count = -1;
                            foreach (var row in weakPointReport)
                            {
                                // Rows in the "unknown" group and rows whose first three values
                                // sum to 0 are skipped, and they do not set the reference.
                                if (row.Group == "unknown") continue;
                                if (row.Values[0] + row.Values[1] + row.Values[2] == 0) continue;
                                // Matched by row name against the device load report; when that
                                // report or the name is missing, the last column shows "X".
                                ReportRow ld = resourceLoadsRow != null ? resourceLoadsRow.GetByName(row.Name) : null;

                                // Percentages are relative to the first kept row, not to a total.
                                // If that row has Values[0]=30 and Values[2]=10, the count is 40
                                // and it shows 25% and 75%; a later row with Values[2]=20 shows
                                // 50% even though it is not part of that 40.
                                if (count == -1) count = row.Values[0] + row.Values[2];
                                WeakPointsTableRow addRow = new WeakPointsTableRow(row.Name,
                                    count == 0 ? 0 : row.Values[2] / count * 100,
                                    count == 0 ? 0 : row.Values[0] / count * 100,
                                    ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[0]),
                                   ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[0] + row.Values[2]),
                                    row.Values[1] == 0 ? "X" :
                                    ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[0] / row.Values[1]),
                                    ld != null ? ValueToStringConverter.DoubleToHourMinuteWideString(ld.Values[0]) : "X");
                                // Tag keeps the source row and Tag2 the matched load row (possibly
                                // null), so later code can reach the raw values behind the display
                                // strings.
                                addRow.Tag = row;
                                addRow.Tag2 = ld;



                                info.structureWeakPointsTable.Add(addRow);

                                if (structAdditionalReport != null)
                                {
                                    // Reset for each parent row, so each set of child rows is
                                    // scaled against its own first kept child, the same way the
                                    // parents are.
                                    double count2 = -1;
                                    foreach (var addStructRow in structAdditionalReport)
                                    {
                                        // Children are linked to their parent by the child's Group
                                        // equalling the parent's Name; a child with no matching
                                        // parent is never shown.
                                        if (addStructRow.Group != row.Name) continue;
                                        if (addStructRow.Values[0] + addStructRow.Values[2] == 0) continue;
                                        if (count2 == -1) count2 = addStructRow.Values[0] + addStructRow.Values[2];
                                        WeakPointsTableRow addStructTableRow = new WeakPointsTableRow(addStructRow.Name,
                                             count2 == 0 ? 0 : addStructRow.Values[2] / count2 * 100,
                                             count2 == 0 ? 0 : addStructRow.Values[0] / count2 * 100,
                                             ValueToStringConverter.DoubleToHourMinuteWideString(addStructRow.Values[0]),
                                             ValueToStringConverter.DoubleToHourMinuteWideString(
                                                 addStructRow.Values[0] + addStructRow.Values[2]),
                                             addStructRow.Values[1] == 0
                                                 ? "X"
                                                 : ValueToStringConverter.DoubleToHourMinuteWideString(
                                                     addStructRow.Values[0] / addStructRow.Values[1]),
                                             ""
                                        );
                                        addStructTableRow.Tag = addStructRow;
                                        addRow.additionalRows.Add(addStructTableRow);
                                    }
                                }
                            }
                        }

                        // Rows of this report drive the technology table; child rows come from an
                        // additional report of the report looked up on the next line.
                        var techWeighReport = run.reports.GetByName("Обобщенные \"узкие места\" технологии");

                        {
                            //загрузка технологии
                            var weakPointTechReport = run.reports.GetByName("\"Узкие места\" структуры");
                            var techAdditionalReport = weakPointTechReport != null ? weakPointTechReport.GetAdditionalReportByName(
                                "\"Узкие места\" технологии по элементам") : null;

                            if (techWeighReport != null)
                            {
                                // As for structure rows, the first row with a non-zero Values[0]
                                // is the 100% reference; e.g. a first value of 120 puts a row with
                                // 60 at 50%.
                                double count = -1;
                                foreach (var row in techWeighReport)
                                {
                                    // Zero-valued rows are skipped before the reference is taken,
                                    // so the reference is never zero here and the zero guard below
                                    // only matters for negative sums.
                                    if (row.Values[0] == 0) continue;

                                    if (count == -1) count = row.Values[0];
                                    WeakPointsTableRow addRow = new WeakPointsTableRow(row.Name,
                                        count == 0 ? 0 : row.Values[0] / count * 100,
                                        ("0"),
                                        ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[0]),

                                        row.Values[1] == 0 ? "X" :
                                        ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[0] / row.Values[1]));
                                    // Values[1] is shown rounded to one decimal, e.g. 3.46 becomes
                                    // "3.5"; it is also the divisor of the per-unit time, which
                                    // shows "X" when it is zero.
                                    addRow.count = Math.Round( row.Values[1],1).ToString();
                                    addRow.Tag = row;
                                    info.technologyWeakPointsTable.Add(addRow);

                                    if (techAdditionalReport != null)
                                    {
                                        double count2 = -1;
                                        foreach (var addTechRow in techAdditionalReport)
                                        {
                                            // Child rows are matched to the parent by Group equal
                                            // to Name, and each parent's children use their own
                                            // first kept child as the 100% reference.
                                            if (addTechRow.Group != row.Name) continue;
                                            if (addTechRow.Values[0] == 0) continue;
                                            if (count2 == -1) count2 = addTechRow.Values[0];
                                            WeakPointsTableRow addTechTableRow = new WeakPointsTableRow(addTechRow.Name,
                                                 count2 == 0 ? 0 : addTechRow.Values[0] / count2 * 100,
                                                 ("0"),
                                                 ValueToStringConverter.DoubleToHourMinuteWideString(addTechRow.Values[0]),
                                                 addTechRow.Values[1] == 0
                                                     ? "X"
                                                     : ValueToStringConverter.DoubleToHourMinuteWideString(
                                                         addTechRow.Values[0] / addTechRow.Values[1])
                                                );
                                            addTechTableRow.Tag = addTechRow;
                                            addRow.additionalRows.Add(addTechTableRow);
                                        }
                                    }
                                }
                            }
                        }

                        {

                            //обобщенное загрузка технологии
                            var grWep = run.reports.GetByName("Обобщенные \"узкие места\" технологии по подсистемам");

                            if (grWep != null)
                            {
                                // The group label is printed only on the first row of each run of
                                // equal groups and left blank on the rest: groups A, A, B display
                                // as "A", "", "B".
                                string oldGroup = "";
                                double count = -1;
                                foreach (var row in grWep)
                                {
                                    // Skipped rows neither set the reference nor change oldGroup,
                                    // so a blank label can follow a skipped row of the same group.
                                    if (row.Values[0] == 0) continue;

                                    if (count == -1) count = row.Values[0];
                                    string group;
                                    if (row.Group == oldGroup) group = "";
                                    else
                                    {
                                        oldGroup = row.Group;
                                        group = oldGroup;
                                    }
                                    ExtendWeakPointsTableRow addRow = new ExtendWeakPointsTableRow(
                                        group, row.Name,
                                        count == 0 ? 0 : row.Values[0] / count * 100,
                                        (0),
                                        ("t"),
                                        ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[0]),
                                        
                                        row.Values[1] == 0
                                            ? "X"
                                            : ValueToStringConverter.DoubleToHourMinuteWideString(
                                                row.Values[0] / row.Values[1]));
                                    // Same rounding as the technology table: Values[1] to one
                                    // decimal as text.
                                    addRow.count = Math.Round( row.Values[1],1).ToString();
                                    addRow.Tag = row;
                                    info.generalizedSubsystemTechnologyWeakPointsTable.Add(addRow);
                                }
                            }
                        }

                        {
                            var weakStructReport = run.reports.GetByName("\"Узкие места\" структуры");
                            var loadReport = run.reports.GetByName("Загрузка устройств");

                            {
                                if (loadReport != null)
                                {
                                    foreach (var row in loadReport)
                                    {
                                        // Without the structure bottleneck report the last column
                                        // shows "X".
                                        ReportRow weakRow = weakStructReport != null ? weakStructReport.GetByName(row.Name) : null;

                                        // Each share is the value over 1440 times 100, rounded up
                                        // to a whole number: 720 gives 50 and 100 gives 6.94,
                                        // shown as 7.
                                        double loadPas = Math.Ceiling(row.Values[2] / 1440 * 100);
                                        double loadParty = Math.Ceiling(row.Values[3] / 1440 * 100); ;
                                        double loadLoc = Math.Ceiling(row.Values[1] / 1440 * 100);

                                        // Devices whose three rounded-up shares are all zero are
                                        // not listed; because of the ceiling, any positive value
                                        // gives at least 1 and keeps the row.
                                        if (loadParty + loadPas + loadLoc == 0) continue;
                                        if (loadPas + loadParty + loadLoc == 0)
                                        {
                                            loadPas = row.Values[0] / 1440 * 100;
                                            row.Values[2] = row.Values[0];
                                        }

                                        
                                        // Percent columns are passed as Values[2], Values[3],
                                        // Values[1], and the time strings follow the same order,
                                        // then Values[0]; the last column is the structure row's
                                        // Values[0] plus Values[2], or "X" with no match.
                                        ResourceLoadTableRow addRow = new ResourceLoadTableRow(row.Name,
                                           loadPas,
                                           loadParty,
                                            loadLoc,
                                            ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[2]),
                                            ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[3]),
                                            ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[1]),
                                            ValueToStringConverter.DoubleToHourMinuteWideString(row.Values[0]),
                                            weakRow==null?"X":ValueToStringConverter.DoubleToHourMinuteWideString(weakRow.Values[0] + weakRow.Values[2]));
                                         // Tag keeps the load row and Tag2 the matched structure
                                         // row (possibly null), matching the pairing used in the
                                         // structure table above.
                                         addRow.Tag = row;
                                        addRow.Tag2 = weakRow;
                                        info.resourceLoadTable.Add(addRow);
                                    }
                                }

                                // This graph is always created, so it always takes part in the
                                // shared scale below, even when it has no bars.
                                BarGraphData stData2 = null;
                                stData2 = new BarGraphData();
                                stData2.axisXtext = "простой вагонов";
                                stData2.axisYtext = "прогон";
                                // For the first run the graph compares every run, with index 0
                                // given its own label; for any other run it holds a single bar for
                                // that run.
                                if (generator.reports[0] == run)
                                {
                                    for (int i = 0; i < generator.reports.Count; i++)
                                    {
                                        string group = i == 0 ? "в среднем" : "прогон №" + i.ToString();

                                        // Here the colour depends on BadTrainsCount of each run:
                                        // red when it is above zero, green otherwise; heights are
                                        // delays divided by 60 to two decimals.
                                        if (generator.reports[i].BadTrainsCount > 0)
                                        {
                                            stData2.Add(new BarGraphRow(group,
                                                Math.Round(generator.reports[i].VagonDelayForStation / 60d, 2),
                                                BarGraphRow.Colors.Red));
                                        }
                                        else
                                        {
                                            stData2.Add(new BarGraphRow(group,
                                                Math.Round(generator.reports[i].VagonDelayForStation / 60d, 2),
                                                BarGraphRow.Colors.Green));
                                        }
                                    }
                                }
                                else
                                {
                                    // For later runs the colour comes from the run's isBadRun
                                    // flag, and the label uses runNumber, which equals the run's
                                    // index when the list started empty.
                                    if (info.isBadRun)
                                    {
                                        stData2.Add(new BarGraphRow("прогон №" + info.runNumber,
                                                Math.Round(run.VagonDelayForStation / 60d, 2),
                                                BarGraphRow.Colors.Red));
                                    }
                                    else
                                    {
                                        stData2.Add(new BarGraphRow("прогон №" + info.runNumber,
                                                Math.Round(run.VagonDelayForStation / 60d, 2),
                                                BarGraphRow.Colors.Green));

                                    }
                                }

                                BarGraphData stData3 = null;
                                var flowReport = run.reports.GetByName("Потоки и простои");
                                if (flowReport != null)
                                {
                                    stData3 = new BarGraphData();
                                    stData3.axisXtext = "простой вагонов";
                                    stData3.axisYtext = "парки";
                                    InOutFlowGraphData inout = new InOutFlowGraphData();
                                    inout.axisXtext = "вагоны";
                                    inout.axisYtext = "парки";
                                    // The maximum is taken only over rows whose name contains the
                                    // park prefix, so other rows do not affect these colours.
                                    double max = 0;
                                    foreach (var row2 in flowReport)
                                    {
                                        if (row2.Name.IndexOf("Вагоны в парке ") >= 0)
                                        {
                                            max = (max < row2.Values[5]) ? row2.Values[5] : max;
                                        }
                                    }

                                    foreach (var row in flowReport)
                                    {
                                        if (row.Name.IndexOf("Вагоны в парке ") >= 0)
                                        {
                                            // Parks with no positive Values[5] get no bar but can
                                            // still appear in the in/out graph below.
                                            if (row.Values[5] > 0)
                                            {
                                                BarGraphRow.Colors cl = BarGraphRow.Colors.Red;
                                                if (row.Values[5] <= max * 0.3) cl = BarGraphRow.Colors.Green;
                                                else if (row.Values[5] <= max * 0.6) cl = BarGraphRow.Colors.Orange;

                                                // The label drops as many leading characters as the
                                                // prefix has, leaving only the text after it.
                                                stData3.Add(new BarGraphRow(
                                                    row.Name.Substring("Вагоны в парке ".Length), Math.Round(row.Values[5] / 60d, 2), cl));
                                            }

                                            // A park is plotted for in/out flow when Values[1]
                                            // plus Values[3] is positive, using those two values
                                            // as its two series.
                                            if (row.Values[1] + row.Values[3] > 0)
                                            {
                                                inout.Add(new InOutFlowGraphRow(row.Name.Substring("Вагоны в парке ".Length), row.Values[1], row.Values[3]));
                                            }

                                        }
                                    }

                                    {
                                        InOutFlowGraph gr = new InOutFlowGraph();
                                        // The generated drawing is wrapped in an image, and Freeze
                                        // makes it read-only, which WPF needs before a Freezable
                                        // can be used from another thread.
                                        info.arrDepByParkGraph = new System.Windows.Media.DrawingImage((System.Windows.Media.Drawing)gr.Generate(inout));
                                        info.arrDepByParkGraph.Freeze();
                                    }

                                }

                                {
                                    //занятость локомотивов
                                    var locoReport = run.reports.GetByName("Занятость локомотивов");
                                    if (locoReport != null)
                                    {
                                        Report locoRowsReport = null;
                                        // Only the first additional report of the locomotive
                                        // report is used for the per-locomotive breakdown.
                                        if (locoReport.AdditionalReports.Count > 0) locoRowsReport = locoReport.AdditionalReports[0];

                                        // Shares use the same over-1440-times-100 scale as device
                                        // load, without rounding up; the third share is fixed at 0
                                        // and Values[4] is shown to one decimal.
                                        foreach (var locorow in locoReport)
                                        {
                                            var name = locorow.Name;
                                            var ad1 = locorow.Values[1] / 1440 * 100;
                                            var ad2 = locorow.Values[2] / 1440 * 100;
                                            var ad3 = 0;
                                            var ad4 = ValueToStringConverter.DoubleToHourMinuteWideString(locorow.Values[1]);
                                            var ad5 = ValueToStringConverter.DoubleToHourMinuteWideString(locorow.Values[2]);
                                            var ad6 = ValueToStringConverter.DoubleToHourMinuteWideString(locorow.Values[3]);
                                            var ad7 = Math.Round(locorow.Values[4], 1).ToString();
                                            LocoLoadTableRow addRow = new LocoLoadTableRow(name,
                                                 ad1, ad2, ad3,
                                                 ad4, ad5, ad6, ad7);
                                            addRow.Tag = locorow;
                                            info.locoLoadTable.Add(addRow);

                                            // Reset for each locomotive, so its detail percentages
                                            // use its own first kept detail row's Values[0] plus
                                            // Values[1] as 100%.
                                            double count = -1;
                                            if (locoRowsReport != null)
                                            {
                                                foreach (var locoaddrow in locoRowsReport)
                                                {
                                                    // A detail row belongs to a locomotive when its
                                                    // Group, parsed as a number with double.Parse,
                                                    // equals the locomotive's Values[0]; a non-numeric
                                                    // Group throws FormatException and ends the whole
                                                    // build.
                                                    if (locorow.Values[0] != double.Parse(locoaddrow.Group)) continue;
                                                    if (locoaddrow.Values[0] + locoaddrow.Values[1] == 0) continue;
                                                    if (count == -1) count = locoaddrow.Values[0] + locoaddrow.Values[1];
                                                    LocoLoadAdditionalTableRow addTechTableRow = new LocoLoadAdditionalTableRow(locoaddrow.Name,
                                                         count == 0 ? 0 : locoaddrow.Values[0] / count * 100,
                                                         count == 0 ? 0 : locoaddrow.Values[1] / count * 100,
                                                          0,
                                                         ValueToStringConverter.DoubleToHourMinuteWideString(locoaddrow.Values[0]),
                                                         ValueToStringConverter.DoubleToHourMinuteWideString(locoaddrow.Values[1])
                                                        );
                                                    addTechTableRow.Tag = locoaddrow;
                                                    addRow.additionalRows.Add(addTechTableRow);
                                                }
                                            }
                                        }
                                    }

                                    {
                                        // The shared scale starts at 1, so it is never below 1,
                                        // and takes the largest GetMax of the three graphs. E.g.
                                        // maxima 3.2, 5.0 and 2.1 draw all three against 5.0, so
                                        // equal heights mean equal values.
                                        double maxv = 1;
                                        if (stData != null) maxv = Math.Max(stData.GetMax(), maxv);
                                        if (stData3 != null) maxv = Math.Max(stData3.GetMax(), maxv);
                                        if (stData2 != null) maxv = Math.Max(stData2.GetMax(), maxv);

                                        // stData2 is always set above, so this graph is always
                                        // drawn; the other two are drawn only when their source
                                        // report exists.
                                        if (stData2 != null)
                                        {
                                            BarGraph gr = new BarGraph();
                                            info.prostoiByStationGraph = new System.Windows.Media.DrawingImage((System.Windows.Media.Drawing)gr.Generate(stData2, maxv));
                                            info.prostoiByStationGraph.Freeze();
                                        }

                                        if (stData3 != null)
                                        {
                                            BarGraph gr = new BarGraph();
                                            info.prostoiByParkGraph = new System.Windows.Media.DrawingImage((System.Windows.Media.Drawing)gr.Generate(stData3, maxv));
                                            info.prostoiByParkGraph.Freeze();
                                        }

                                        if (stData != null)
                                        {
                                            BarGraph gr = new BarGraph();
                                            info.additionalDataGraph = new System.Windows.Media.DrawingImage((System.Windows.Media.Drawing)gr.Generate(stData, maxv));
                                            info.additionalDataGraph.Freeze();
                                        }
                                        {
                                            var arrDepReport = run.reports.GetByName("Прибытие отправление поездов");
                                            {
                                                var arsDepSostavReport = run.reports.GetByName("Формирование расформирование поездов");
                                                if (arrDepReport != null)
                                                {
                                                    ByHoursTableRow row = null;
                                                    // Both hourly rows are added to the table before
                                                    // filling, so they appear even if the report has no
                                                    // rows of their group.
                                                    ByHoursTableRow rowArr = new ByHoursTableRow("прибыло поездов", new double[24]);
                                                    ByHoursTableRow rowDep = new ByHoursTableRow("отправлено поездов", new double[24]);
                                                    info.arrDepFormRasformByHoursTable.Add(rowArr);
                                                    info.arrDepFormRasformByHoursTable.Add(rowDep);
                                                    foreach (var addrow in arrDepReport)
                                                    {

                                                        // row is not reset between iterations, so a row
                                                        // whose group matches neither name adds into
                                                        // whichever target was chosen last.
                                                        if (addrow.Group == "прибытие") row = rowArr;
                                                        else if (addrow.Group == "отправление") row = rowDep;

                                                        if (row != null)
                                                        {
                                                            // Values[0] is skipped and Values[1..] go to hours 0
                                                            // onward; a row with more than 25 values would index
                                                            // past the 24-slot array and throw.
                                                            for (int i = 1; i < addrow.Values.Length; i++)
                                                            {
                                                                row.h[i - 1] += addrow.Values[i];
                                                            }
                                                        }
                                                    }
                                                }

                                                if (arsDepSostavReport != null)
                                                {
                                                    ByHoursTableRow row = null;
                                                    // Filled the same way as the arrival and departure
                                                    // rows: values from index 1 are summed per hour into
                                                    // 24 slots.
                                                    ByHoursTableRow rowFormSostav = new ByHoursTableRow("расформировано поездов", new double[24]);
                                                    ByHoursTableRow rowDecapSostav = new ByHoursTableRow("сформировано поездов", new double[24]);
                                                    info.arrDepFormRasformByHoursTable.Add(rowFormSostav);
                                                    info.arrDepFormRasformByHoursTable.Add(rowDecapSostav);

                                                    foreach (var addrow in arsDepSostavReport)
                                                    {

                                                        if (addrow.Group == "расформирование") row = rowFormSostav;
                                                        else if (addrow.Group == "формирование") row = rowDecapSostav;

                                                        if (row != null)
                                                        {
                                                            for (int i = 1; i < addrow.Values.Length; i++)
                                                            {
                                                                row.h[i - 1] += addrow.Values[i];
                                                            }
                                                        }
                                                    }

                                                }

                                                // Rounding to two decimals happens after all sums
                                                // are complete, so it applies once to each total
                                                // rather than to every addition.
                                                foreach (var row in info.arrDepFormRasformByHoursTable)
                                                {
                                                    for (int i = 0; i < row.h.Length; i++)
                                                    {
                                                        row.h[i] = Math.Round(row.h[i], 2);
                                                    }
                                                }

                                                {
                                                    var weakTechReport = run.reports.GetByName("Обобщенные \"узкие места\" технологии");
                                                    if (weakTechReport != null)
                                                    {
                                                        // One row sums delays and the other sums operation
                                                        // counts, both over every row of the report and both
                                                        // with 24 hourly slots.
                                                        ByHoursTableRow row = new ByHoursTableRow("суммарная задержка (ч)", new double[24]);
                                                        ByHoursTableRow row2 = new ByHoursTableRow("кол-во операций", new double[24]);
                                                        info.operationDelayHoursTable.Add(row);
                                                        info.operationDelayHoursTable.Add(row2);

                                                        foreach (var raw in weakTechReport)
                                                        {
                                                            // The loop runs i from 4 to 27, one per hour;
                                                            // delays sit at Values[4..] and operation counts
                                                            // 24 positions later.
                                                            for (int i = 4; i < 28; i++)
                                                            {
                                                                row.h[i - 4] += raw.Values[i];
                                                                row2.h[i - 4] += raw.Values[i + 24];
                                                            }
                                                        }
                                                        // Delay totals are divided by 60 and kept to one
                                                        // decimal, e.g. 90 becomes 1.5; counts are only
                                                        // rounded to two decimals.
                                                        for (int i = 0; i < row.h.Length; i++)
                                                        {
                                                            row.h[i] = Math.Round(row.h[i] / 60d, 1);
                                                            row2.h[i] = Math.Round(row2.h[i], 2);
                                                        }

                                                    }

                                                    {
                                                        var vagoCountByHourReport = run.reports.GetByName("Потоки и простои");
                                                        if (vagoCountByHourReport != null)
                                                        {
                                                            foreach (var row in vagoCountByHourReport)
                                                            {
                                                                // Station rows and park rows both qualify; hourly
                                                                // values are read from Values[6] to Values[29].
                                                                if (row.Name.IndexOf("Вагоны на станции") >= 0 || row.Name.IndexOf("Вагоны в парке ") >= 0)
                                                                {
                                                                    // Removing the prefix leaves only the park name,
                                                                    // while station rows keep their full name.
                                                                    ByHoursTableRow newR = new ByHoursTableRow(row.Name.Replace("Вагоны в парке ",""), new double[24]);
                                                                    double sum = 0;
                                                                    for (int i = 0; i < newR.h.Length; i++)
                                                                    {
                                                                        // Each hour is rounded to one decimal before
                                                                        // summing, so the zero-sum check below uses the
                                                                        // rounded figures.
                                                                        newR.h[i] = Math.Round(row.Values[6 + i],1);
                                                                        sum += newR.h[i];
                                                                    }
                                                                    // Rows whose 24 rounded hours sum to zero are left
                                                                    // out of the table.
                                                                    if (sum > 0)
                                                                    {
                                                                        info.vagonCountByHoursTable.Add(newR);
                                                                    }
                                                                }

                                                            }
                                                        }
                                                        {
                                                            var flow = run.reports.GetByName("Потоки и простои");
                                                            if ( flow != null)
                                                            {
                                                                // -1 marks "not set", so the first row always sets
                                                                // max; unlike the earlier passes, this maximum
                                                                // covers every row of the report, not just park
                                                                // rows.
                                                                double max = -1;
                                                                foreach (var row in flow)
                                                                {
                                                                    if (max == -1 || max < row.Values[5])
                                                                    {
                                                                        max = row.Values[5];
                                                                    }
                                                                }
                                                                foreach (var row in flow)
                                                                {
                                                                    // A row is listed only when its in plus out wagon
                                                                    // values are positive; percentRed is its Values[5]
                                                                    // against the report maximum, e.g. 50 against 200
                                                                    // gives 25.
                                                                    if (row.Values[1] + row.Values[3] > 0)
                                                                    {
                                                                        var flowRow = new FlowsTableRow();
                                                                        info.flowsTable.Add(flowRow);
                                                                        flowRow.Tag = row;
                                                                        flowRow.name = row.Name;
                                                                        flowRow.percentRed = max == 0 ? 0 : row.Values[5] / max * 100;
                                                                        flowRow.plusVagons = Math.Round(row.Values[1], 1);
                                                                        flowRow.plusParties = Math.Round(row.Values[2], 1);
                                                                        flowRow.minusVagons = Math.Round(row.Values[3], 1);
                                                                        flowRow.minusParties = Math.Round(row.Values[4], 1);
                                                                        // Stored as Values[5] divided by 60 to two decimals;
                                                                        // this is the value the table is sorted by next.
                                                                        flowRow.prostoi = Math.Round(row.Values[5] / 60, 2);
                                                                    }
                                                                }

                                                            }
                                                            // Sorted by prostoi, highest first;
                                                            // OrderByDescending keeps equal values in their
                                                            // original order, and the list is replaced with a
                                                            // new one.
                                                            info.flowsTable = info.flowsTable.OrderByDescending(r => r.prostoi).ToList();
                                                            // This is the only place a run is added, and it runs
                                                            // even when the flow report is missing, so every run
                                                            // that raises no exception ends up in the list.
                                                            this.Add(info);
                                                        }
                                                    }
                                                }
                                            }


                                        }
                                        

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

}
