// Stand-in for the outside WpfReportMaker library: a plain report renderer that collects report
// items, saves them to XML and loads them back (texts, chart images, table rows), and shows them
// in a window in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Serialization;
using WpfReportMaker.Logic;
using WpfReportMaker.Logic.Items;

namespace WpfReportMaker
{
    public interface IProgressListener
    {
        void ProgressBegin(string text, string additionalParameter);
        void ProgressChange(string stepText, int stepValue, int stepSummValue);
        void ProgressEnd();
    }

    public class ReportMaker
    {
        readonly Reports reports = new Reports();

        public IProgressListener Listener { get; set; }

        public Report NewReport(string name)
        {
            Report report = new Report(name);
            reports.Add(report);
            return report;
        }

        /// <summary>Lays out the reports one by one and tells the listener how far it is.</summary>
        public Reports Make(IProgressListener listener)
        {
            listener = listener ?? Listener;
            listener?.ProgressBegin("Формирование отчётов", string.Empty);
            for (int i = 0; i < reports.Count; i++)
            {
                listener?.ProgressChange(reports[i].Name, i + 1, reports.Count);
            }
            listener?.ProgressEnd();
            return reports;
        }
    }

    public static class ReportViewer
    {
        public static void Show(Reports reports)
        {
            StackPanel page = new StackPanel { Margin = new Thickness(20) };
            foreach (Report report in reports)
            {
                page.Children.Add(new TextBlock { Text = report.PagePrefix + report.HeaderText, FontWeight = FontWeights.Bold });
                foreach (ReportItem item in report.Items) page.Children.Add(item.CreateElement());
            }
            new Window { Title = reports.Count > 0 ? reports[0].Name : string.Empty, Content = new ScrollViewer { Content = page } }.Show();
        }
    }
}

namespace WpfReportMaker.Logic
{
    public enum PageType { Portrait, Landscape }

    public class Report
    {
        public string Name;
        public string HeaderText { get; set; }
        public string PagePrefix = string.Empty;
        public List<ReportItem> Items = new List<ReportItem>();

        public Report(string name)
        {
            Name = name;
        }

        public void SetPagePrefix(string prefix)
        {
            PagePrefix = prefix;
        }

        public void AddItem(ReportItem item)
        {
            Items.Add(item);
        }
    }

    public class Reports : List<Report>
    {
        /// <summary>Table rows are written with XmlSerializer, which must be told their types.</summary>
        public void SaveToXml(XmlNode node, Type[] types)
        {
            XmlDocument document = node.OwnerDocument;
            XmlSerializer serializer = new XmlSerializer(typeof(object[]), types);
            foreach (Report report in this)
            {
                XmlElement reportNode = document.CreateElement("Report");
                reportNode.SetAttribute("Name", report.Name);
                reportNode.SetAttribute("Header", report.HeaderText);
                reportNode.SetAttribute("Prefix", report.PagePrefix);
                foreach (ReportItem item in report.Items)
                {
                    XmlElement itemNode = document.CreateElement(item.GetType().Name);
                    itemNode.SetAttribute("Page", item.Page.ToString());
                    item.Save(itemNode, serializer);
                    reportNode.AppendChild(itemNode);
                }
                node.AppendChild(reportNode);
            }
        }

        /// <summary>A table takes the one of the given styles that it was saved with.</summary>
        public void LoadFromXml(XmlNode node, Type[] types, Style[] styles)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(object[]), types);
            foreach (XmlElement reportNode in node.SelectNodes("Report"))
            {
                Report report = new Report(reportNode.GetAttribute("Name"));
                report.HeaderText = reportNode.GetAttribute("Header");
                report.PagePrefix = reportNode.GetAttribute("Prefix");
                foreach (XmlElement itemNode in reportNode.ChildNodes.OfType<XmlElement>())
                {
                    PageType page = (PageType)Enum.Parse(typeof(PageType), itemNode.GetAttribute("Page"));
                    report.Items.Add(ReportItem.Load(itemNode, page, serializer, styles));
                }
                Add(report);
            }
        }
    }
}

namespace WpfReportMaker.Logic.Items
{
    public abstract class ReportItem
    {
        public PageType Page;

        protected ReportItem(PageType page)
        {
            Page = page;
        }

        internal abstract void Save(XmlElement node, XmlSerializer serializer);

        internal abstract UIElement CreateElement();

        internal static ReportItem Load(XmlElement node, PageType page, XmlSerializer serializer, Style[] styles)
        {
            switch (node.Name)
            {
                case nameof(TextItem):
                    Run[] runs = node.SelectNodes("Run").Cast<XmlElement>().Select(run => new Run(run.InnerText)
                    {
                        FontWeight = run.GetAttribute("Bold") == "1" ? FontWeights.Bold : FontWeights.Normal
                    }).ToArray();
                    return new TextItem(page, runs, (TextAlignment)Enum.Parse(typeof(TextAlignment), node.GetAttribute("Alignment")),
                        new Typeface(node.GetAttribute("Font")), double.Parse(node.GetAttribute("Size"), System.Globalization.CultureInfo.InvariantCulture));
                case nameof(NewlineItem):
                    return new NewlineItem(page, int.Parse(node.GetAttribute("Count")), false);
                case nameof(NewPage):
                    return new NewPage(page);
                case nameof(ImageItem):
                    BitmapImage bitmap = null;
                    if (node.InnerText != string.Empty)
                    {
                        bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = new MemoryStream(Convert.FromBase64String(node.InnerText));
                        bitmap.EndInit();
                    }
                    return new ImageItem(page, new Image { Source = bitmap }, (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), node.GetAttribute("Alignment")));
                default:
                    string styleText = node.GetAttribute("Style");
                    Style style = styles.FirstOrDefault(s => XamlWriter.Save(s) == styleText);
                    object[] rows = (object[])serializer.Deserialize(new XmlNodeReader(node.FirstChild));
                    return new DataGridItem(page, style, rows);
            }
        }
    }

    public class TextItem : ReportItem
    {
        readonly Run[] runs;
        readonly TextAlignment alignment;
        readonly Typeface font;
        readonly double size;

        public TextItem(PageType page, string text, TextAlignment alignment, Typeface font, double size)
            : this(page, new[] { new Run(text) }, alignment, font, size) { }

        public TextItem(PageType page, Run run, TextAlignment alignment, Typeface font, double size)
            : this(page, new[] { run }, alignment, font, size) { }

        public TextItem(PageType page, Run[] runs, TextAlignment alignment, Typeface font, double size) : base(page)
        {
            this.runs = runs;
            this.alignment = alignment;
            this.font = font;
            this.size = size;
        }

        internal override void Save(XmlElement node, XmlSerializer serializer)
        {
            node.SetAttribute("Alignment", alignment.ToString());
            node.SetAttribute("Font", font.FontFamily.Source);
            node.SetAttribute("Size", size.ToString(System.Globalization.CultureInfo.InvariantCulture));
            foreach (Run run in runs)
            {
                XmlElement runNode = node.OwnerDocument.CreateElement("Run");
                runNode.InnerText = run.Text;
                if (run.FontWeight == FontWeights.Bold) runNode.SetAttribute("Bold", "1");
                node.AppendChild(runNode);
            }
        }

        internal override UIElement CreateElement()
        {
            TextBlock block = new TextBlock { TextAlignment = alignment, FontFamily = font.FontFamily, FontSize = size, TextWrapping = TextWrapping.Wrap };
            block.Inlines.AddRange(runs);
            return block;
        }
    }

    public class NewlineItem : ReportItem
    {
        readonly int count;

        public NewlineItem(PageType page, bool flag) : this(page, 1, flag) { }

        /// <summary>This stand-in does not use the flag.</summary>
        public NewlineItem(PageType page, int count, bool flag) : base(page)
        {
            this.count = count;
        }

        internal override void Save(XmlElement node, XmlSerializer serializer)
        {
            node.SetAttribute("Count", count.ToString());
        }

        internal override UIElement CreateElement() => new TextBlock { Text = new string('\n', count - 1) };
    }

    public class NewPage : ReportItem
    {
        public NewPage(PageType page) : base(page) { }

        internal override void Save(XmlElement node, XmlSerializer serializer) { }

        internal override UIElement CreateElement() => new Separator { Margin = new Thickness(0, 20, 0, 20) };
    }

    public class ImageItem : ReportItem
    {
        readonly Image image;
        readonly HorizontalAlignment alignment;

        public ImageItem(PageType page, Image image, HorizontalAlignment alignment) : base(page)
        {
            this.image = image;
            this.alignment = alignment;
        }

        /// <summary>The image is drawn into a PNG at its own size and kept as base64 text.</summary>
        internal override void Save(XmlElement node, XmlSerializer serializer)
        {
            node.SetAttribute("Alignment", alignment.ToString());
            ImageSource source = image.Source;
            if (source == null || source.Width < 1 || source.Height < 1) return;
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen()) context.DrawImage(source, new Rect(0, 0, source.Width, source.Height));
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Math.Ceiling(source.Width), (int)Math.Ceiling(source.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                node.InnerText = Convert.ToBase64String(stream.ToArray());
            }
        }

        internal override UIElement CreateElement()
        {
            image.HorizontalAlignment = alignment;
            image.Stretch = Stretch.None;
            return image;
        }
    }

    public class DataGridItem : ReportItem
    {
        readonly Style style;
        readonly object[] rows;

        public DataGridItem(PageType page, Style style, object[] rows) : base(page)
        {
            this.style = style;
            this.rows = rows;
        }

        internal override void Save(XmlElement node, XmlSerializer serializer)
        {
            node.SetAttribute("Style", style == null ? string.Empty : XamlWriter.Save(style));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, rows);
            XmlDocument rowsDocument = new XmlDocument();
            rowsDocument.LoadXml(text.ToString());
            node.AppendChild(node.OwnerDocument.ImportNode(rowsDocument.DocumentElement, true));
        }

        internal override UIElement CreateElement() => new DataGrid { Style = style, ItemsSource = rows, IsReadOnly = true };
    }
}
