// Stand-in for the outside IstraReportGenerator library. The real generator computes the report
// tables from simulation output; this one reads them from run files in a plain XML format of its own:
//   <Run RandomFirstNumber="7" BadTrainsCount="0" VagonDelayForStation="135">
//     <Report Name="MainData"><Row Name="..." Group="..." Text="..." Values="1 2.5 3" />
//       <Report Name="...">(an additional report, same form)</Report></Report></Run>
// and the station name from the settings file: <Settings Station="..." />.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace IstraReportGenerator
{
    public class ReportRow
    {
        public string Name;
        public string Group;
        public string Text;
        public double[] Values;
    }

    public class Report : List<ReportRow>
    {
        public string Name;
        public List<Report> AdditionalReports = new List<Report>();

        public ReportRow GetByName(string name) => Find(row => row.Name == name);

        public Report GetAdditionalReportByName(string name) => AdditionalReports.Find(report => report.Name == name);
    }

    public class ReportList : List<Report>
    {
        public Report GetByName(string name) => Find(report => report.Name == name);
    }

    public class RunReport
    {
        public string FileName = string.Empty;
        public bool isBadRun;
        public int RundomNumberGeneratorFirstNumber;
        public int BadTrainsCount;
        public double VagonDelayForStation;
        public ReportList reports = new ReportList();
    }

    public class IstraReportGenerator
    {
        public string reportSettingsFileName = string.Empty;
        public string techProcessFileName = string.Empty;
        public string[] irw4ReportFiles = new string[0];
        public int startMinute;
        public int endMinute;
        public string Station = string.Empty;
        /// <summary>The average of all runs first, then one report per run file.</summary>
        public List<RunReport> reports = new List<RunReport>();

        public event EventHandler OnNextStepRun;

        public IstraReportGenerator(int startMinute, int endMinute)
        {
            this.startMinute = startMinute;
            this.endMinute = endMinute;
        }

        public void MakeReports()
        {
            Station = Load(reportSettingsFileName).DocumentElement.GetAttribute("Station");
            List<RunReport> runs = new List<RunReport>();
            foreach (string file in irw4ReportFiles)
            {
                RunReport run = ReadRun(Load(file).DocumentElement);
                run.FileName = Path.GetFileName(file);
                runs.Add(run);
                OnNextStepRun?.Invoke(this, EventArgs.Empty);
            }

            RunReport average = new RunReport();
            average.BadTrainsCount = (int)Math.Round(runs.Average(run => run.BadTrainsCount), MidpointRounding.AwayFromZero);
            average.VagonDelayForStation = runs.Average(run => run.VagonDelayForStation);
            average.isBadRun = average.BadTrainsCount > 0;
            foreach (RunReport run in runs)
            {
                foreach (Report report in run.reports)
                {
                    Report sum = average.reports.GetByName(report.Name);
                    if (sum == null) average.reports.Add(sum = new Report { Name = report.Name });
                    AddValues(sum, report);
                }
            }
            foreach (Report sum in average.reports) Divide(sum, runs.Count);

            reports = new List<RunReport> { average };
            reports.AddRange(runs);
        }

        /// <summary>Adds each value to the row of the same name and group.</summary>
        static void AddValues(Report sum, Report report)
        {
            foreach (ReportRow row in report)
            {
                ReportRow target = sum.Find(r => r.Name == row.Name && r.Group == row.Group);
                if (target == null) sum.Add(target = new ReportRow { Name = row.Name, Group = row.Group, Text = row.Text, Values = new double[0] });
                if (target.Values.Length < row.Values.Length) Array.Resize(ref target.Values, row.Values.Length);
                for (int i = 0; i < row.Values.Length; i++) target.Values[i] += row.Values[i];
            }

            foreach (Report additional in report.AdditionalReports)
            {
                Report target = sum.GetAdditionalReportByName(additional.Name);
                if (target == null) sum.AdditionalReports.Add(target = new Report { Name = additional.Name });
                AddValues(target, additional);
            }
        }

        /// <summary>Divides each summed value by the run count once, after all runs are added.</summary>
        static void Divide(Report sum, int count)
        {
            foreach (ReportRow row in sum)
                for (int i = 0; i < row.Values.Length; i++) row.Values[i] /= count;
            foreach (Report additional in sum.AdditionalReports) Divide(additional, count);
        }

        /// <summary>Run files are saved by file name only.</summary>
        public void SaveToXml(XmlElement node)
        {
            node.SetAttribute("Station", Station);
            node.SetAttribute("ReportSettings", reportSettingsFileName);
            node.SetAttribute("TechProcess", techProcessFileName);
            node.SetAttribute("StartMinute", startMinute.ToString(CultureInfo.InvariantCulture));
            node.SetAttribute("EndMinute", endMinute.ToString(CultureInfo.InvariantCulture));
            foreach (string file in irw4ReportFiles)
            {
                XmlElement fileNode = node.OwnerDocument.CreateElement("File");
                fileNode.SetAttribute("Name", Path.GetFileName(file));
                node.AppendChild(fileNode);
            }
            foreach (RunReport run in reports) WriteRun(node, run);
        }

        public void LoadFromXml(XmlElement node)
        {
            Station = node.GetAttribute("Station");
            reportSettingsFileName = node.GetAttribute("ReportSettings");
            techProcessFileName = node.GetAttribute("TechProcess");
            startMinute = (int)Number(node, "StartMinute");
            endMinute = (int)Number(node, "EndMinute");
            irw4ReportFiles = node.SelectNodes("File").Cast<XmlElement>().Select(file => file.GetAttribute("Name")).ToArray();
            reports = node.SelectNodes("Run").Cast<XmlElement>().Select(ReadRun).ToList();
        }

        static XmlDocument Load(string path)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(path);
            return document;
        }

        static double Number(XmlElement node, string name)
        {
            string text = node.GetAttribute(name);
            return text == string.Empty ? 0 : double.Parse(text, CultureInfo.InvariantCulture);
        }

        static RunReport ReadRun(XmlElement node)
        {
            RunReport run = new RunReport();
            run.FileName = node.GetAttribute("FileName");
            run.RundomNumberGeneratorFirstNumber = (int)Number(node, "RandomFirstNumber");
            run.BadTrainsCount = (int)Number(node, "BadTrainsCount");
            run.VagonDelayForStation = Number(node, "VagonDelayForStation");
            run.isBadRun = run.BadTrainsCount > 0;
            foreach (XmlElement report in node.SelectNodes("Report")) run.reports.Add(ReadReport(report));
            return run;
        }

        static Report ReadReport(XmlElement node)
        {
            Report report = new Report { Name = node.GetAttribute("Name") };
            foreach (XmlElement row in node.SelectNodes("Row"))
            {
                report.Add(new ReportRow
                {
                    Name = row.GetAttribute("Name"),
                    Group = row.GetAttribute("Group"),
                    Text = row.GetAttribute("Text"),
                    Values = row.GetAttribute("Values").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(value => double.Parse(value, CultureInfo.InvariantCulture)).ToArray()
                });
            }
            foreach (XmlElement additional in node.SelectNodes("Report")) report.AdditionalReports.Add(ReadReport(additional));
            return report;
        }

        static void WriteRun(XmlElement parent, RunReport run)
        {
            XmlElement node = parent.OwnerDocument.CreateElement("Run");
            node.SetAttribute("FileName", run.FileName);
            node.SetAttribute("RandomFirstNumber", run.RundomNumberGeneratorFirstNumber.ToString(CultureInfo.InvariantCulture));
            node.SetAttribute("BadTrainsCount", run.BadTrainsCount.ToString(CultureInfo.InvariantCulture));
            node.SetAttribute("VagonDelayForStation", run.VagonDelayForStation.ToString("R", CultureInfo.InvariantCulture));
            foreach (Report report in run.reports) WriteReport(node, report);
            parent.AppendChild(node);
        }

        static void WriteReport(XmlElement parent, Report report)
        {
            XmlElement node = parent.OwnerDocument.CreateElement("Report");
            node.SetAttribute("Name", report.Name);
            foreach (ReportRow row in report)
            {
                XmlElement rowNode = parent.OwnerDocument.CreateElement("Row");
                rowNode.SetAttribute("Name", row.Name);
                rowNode.SetAttribute("Group", row.Group);
                rowNode.SetAttribute("Text", row.Text);
                rowNode.SetAttribute("Values", string.Join(" ", row.Values.Select(value => value.ToString("R", CultureInfo.InvariantCulture))));
                node.AppendChild(rowNode);
            }
            foreach (Report additional in report.AdditionalReports) WriteReport(node, additional);
            parent.AppendChild(node);
        }
    }
}
