/*
 * Views simulation run results. On start it rebuilds a results XML file from the run files in a
 * folder when that file is missing or carries a different write time than the executable, then
 * loads it into a RunReportCollection that fills the run selector. For the selected run it shows
 * either a short report or a set of optional detailed reports. Each is built with ReportMaker from
 * the run's tables and graphs, saved to a per-run XML file stamped with the executable's write
 * time, and read back through the shared style list before display. That stamp lets a later
 * request reuse the saved file instead of rebuilding it. Three buttons start external programs
 * with the selected run's file, and the window also serves as the progress listener that shows a
 * status window while reports are built.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using WpfReportMaker;
using WpfReportMaker.Logic.Items;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Xml;
using System.Windows.Input;
using WpfResultsViewModel;
using WpfReportMaker.Logic;
using Additionals;

namespace WpfResultsViewModel
{
	/// <summary>
	/// Логика взаимодействия для MainWindow.xaml
	/// </summary>
	public sealed partial class MainWindow : Window, IProgressListener
	{
		/// <summary>Дата создания ресурсов сборки.</summary>
		DateTime buildTime = File.GetLastWriteTimeUtc(Assembly.GetExecutingAssembly().Location);
		/// <summary>Строка даты создания ресурсов сборки.</summary>
		string builTimeText = File.GetLastWriteTimeUtc(Assembly.GetExecutingAssembly().Location).ToString();
		/// <summary>Список стилей.</summary>
		List<Style> styles = new List<Style>();
		/// <summary>Результаты обработки.</summary>
		RunReportCollection model;
		/// <summary>Стиль для показа плотной таблицы.</summary>
		Style denceTableStyle;
		/// <summary>Стиль для показа обширной таблицы.</summary>
		Style fullTableStyle;
		/// <summary>Стиль для показа таблицы отправлений.</summary>
		Style departureTableStyle;
		/// <summary>Стиль для показа резервной таблицы.</summary>
		Style spareTableStyle;
		/// <summary>Стиль для показа дополнительных данных.</summary>
		Style additionalDataTableStyle;
		/// <summary>Стиль для показа слабых мест схемы.</summary>
		Style structureWeakPointsTableStyle;
		/// <summary>Стиль для показа слабых мест схемы по группам.</summary>
		Style structureExtendWeakPointsTableStyle;
		/// <summary>Стиль для показа слабых мест техпроцесса.</summary>
		Style technologyWeakPointsTableStyle;
		/// <summary>Стиль для показа слабых мест техпроцесса по группам.</summary>
		Style technologyExtendWeakPointsTableStyle;
		/// <summary>Стиль для показа таблицы загрузки ресурсов.</summary>
		Style resourceLoadTableStyle;
		/// <summary>Стиль для показа расширенной таблицы загрузки ресурсов.</summary>
		Style resourceLoadExtendTableStyle;
		/// <summary>Стиль для показа слабых мест обобщённых групп технологии.</summary>
		Style generalizedSubsystemTechnologyWeakPointsTableStyle;
        /// <summary>Стиль для показа загрузки локомотивов.</summary>
        Style locoLoadTableStyle;
        /// <summary>Стиль для показа загрузки локомотивов.</summary>
        Style locoLoadSmallTableStyle;
        /// <summary>Шаблон имени файла с отчётом по прогону.</summary>
        readonly string runReportFileTemplate = Properties.Resources.RunInfoFileNameStart;
        /// <summary>Шаблон имени файла с расширенным отчётом по прогону.</summary>
        readonly string runFullReportFileTemplate = Properties.Resources.RunFullInfoFileNameStart;
		/// <summary>Статус обработчика.</summary>
		frmStatus handlerStatus = null;
        /// <summary>Папка с результатами.</summary>
        string resultsDirectory
        {
            // Returns the parent folder of the path given by reportSettingsFileName. The per-run
            // report files are written to and read from that folder.
            get
            {
                // FileInfo only parses the path here, so reading Directory works whether or not
                // the file exists yet.
                FileInfo fileInfo = new FileInfo(reportSettingsFileName);

                return fileInfo.Directory.FullName;
            }
        }

		/// <summary>
		/// Fetches every table style, makes sure the results file is current, loads it and fills
		/// the selector. On any early return the selector is left without items.
		/// </summary>
		public MainWindow()
		{
			// Must run first: FindResource and the named controls HeaderBlock and ReportSelector
			// are only available once the XAML is loaded.
			InitializeComponent();

			#region Стили
			// FindResource throws when a key is missing, and the as-cast yields null for a
			// resource that is not a Style. After this block each style field therefore holds
			// either a Style or null.
			denceTableStyle = this.FindResource(ResourceNames.DenseTableStyle) as Style;
			spareTableStyle = this.FindResource(ResourceNames.SpareTableStyle) as Style;
			departureTableStyle = this.FindResource(ResourceNames.DepartureTableStyle) as Style;
			additionalDataTableStyle = this.FindResource(ResourceNames.AdditionalDataStyle) as Style;
			technologyWeakPointsTableStyle = this.FindResource(ResourceNames.TechnologyWeakPointsTableStyle) as Style;
			technologyExtendWeakPointsTableStyle = this.FindResource(ResourceNames.TechnologyExtendWeakPointsTableStyle) as Style;
			generalizedSubsystemTechnologyWeakPointsTableStyle = this.FindResource(ResourceNames.GeneralizedSubsystemTechnologyWeakPointsTableStyle) as Style;
			structureWeakPointsTableStyle = this.FindResource(ResourceNames.StructureWeakPointsTableStyle) as Style;
			fullTableStyle = this.FindResource(ResourceNames.FullTableStyle) as Style;
			structureExtendWeakPointsTableStyle = this.FindResource(ResourceNames.StructureExtendWeakPointsTableStyle) as Style;
			resourceLoadTableStyle = this.FindResource(ResourceNames.ResourceLoadTableStyle) as Style;
			resourceLoadExtendTableStyle = this.FindResource(ResourceNames.ResourceLoadExtendTableStyle) as Style;
			locoLoadTableStyle = this.FindResource(ResourceNames.LocoLoadTableStyle) as Style;
			locoLoadSmallTableStyle = this.FindResource(ResourceNames.LocoLoadSmallTableStyle) as Style;

			// All fourteen styles are collected here. The list is passed to Reports.LoadFromXml so
			// that grids restored from saved report files get their styles again.
			styles.Add(denceTableStyle);
			styles.Add(spareTableStyle);
			styles.Add(additionalDataTableStyle);
			styles.Add(departureTableStyle);
			styles.Add(technologyWeakPointsTableStyle);
			styles.Add(technologyExtendWeakPointsTableStyle);
			styles.Add(generalizedSubsystemTechnologyWeakPointsTableStyle);
			styles.Add(structureWeakPointsTableStyle);
			styles.Add(fullTableStyle);
			styles.Add(structureExtendWeakPointsTableStyle);
			styles.Add(resourceLoadTableStyle);
			styles.Add(resourceLoadExtendTableStyle);
			styles.Add(locoLoadTableStyle);
			styles.Add(locoLoadSmallTableStyle);
			#endregion

			#region Модель
			// Created before the file checks so the field is not null even when the constructor
			// returns early below.
			model = new RunReportCollection();

			FileInfo fileInfo = new FileInfo(reportSettingsFileName);
			// Regenerates when the results file is absent or its write time differs from the
			// executable's. GenerateReports sets the saved file's write time to buildTime, so
			// after one successful generation this check passes until the executable is replaced.
			// Example: executable written at time T and file stamped T means no work; a replaced
			// executable written at T2 differs, so the file is rebuilt.
			if (!fileInfo.Exists || fileInfo.Exists && buildTime != fileInfo.LastWriteTimeUtc) GenerateReports(fileInfo.DirectoryName);

			// A new FileInfo is needed because FileInfo caches Exists from its first read, which
			// came before GenerateReports may have written the file. GenerateReports can also stop
			// with a message and write nothing.
			fileInfo = new FileInfo(reportSettingsFileName);
			if (!fileInfo.Exists)
			{
				// Without a results file nothing is loaded, and the selector stays empty.
				MessageBox.Show(Properties.Resources.EmptyFile, Properties.Resources.Error);
				return;
			}

			// Fills the collection from the results file. The collection's ReportGenerator and
			// ReportDirectory are used later to find each run's files.
			model.LoadFromFile(reportSettingsFileName);

			// The station name becomes the header text, and every report header built below starts
			// from this text.
			HeaderBlock.Text = model.ReportGenerator.Station;

			ReportSelector.ItemsSource = model;
			// Index 1 is selected at start. The report buttons map selector index i to
			// irw4ReportFiles[i - 1], so selector entries sit one place after the run file list.
			ReportSelector.SelectedIndex = 1;
			#endregion
		}

		/// <summary>Файл настроек отчётов.</summary>
		string reportSettingsFileName
		{
			// The value ends with the ResultsFolderName resource. The constructor treats it as the
			// results file, and resultsDirectory takes its parent folder.
			get
			{
				// By default the path is built from the executable's folder. A folder startup
				// argument takes that folder's place.
				string directory = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + Properties.Resources.ResultsFolderName;

				// The folder argument replaces the executable's folder and is joined to the
				// resource directly, the same way as in the default branch.
				if (App.StartupArguments.ContainsKey(Properties.Resources.FolderParameterName)) directory = App.StartupArguments[Properties.Resources.FolderParameterName] + Properties.Resources.ResultsFolderName;

				// The path is printed on every read, and the property is read several times during
				// start and report building.
				Console.WriteLine(directory);

				return directory;
			}
		}

		/// <summary>Создание отчётов.</summary>
		/// <param name="folder">Папка с результатами.</param>
		public void GenerateReports(string folder)
		{
			// The status window opens before the checks, so each early return below has to close
			// it.
			var status = new frmStatus();
			status.SetValue(Properties.Resources.Report, Properties.Resources.ReportsHandling, 0);
			status.Show();

			DirectoryInfo folderInfo = new DirectoryInfo(folder);
			if (!folderInfo.Exists)
			{
				MessageBox.Show(Properties.Resources.IncorrectFolder + folder, Properties.Resources.Error);
				status.Close();
				return;
			}

			List<string> runPaths = new List<string>();

			FileInfo reportSettings = new FileInfo(folderInfo.FullName + Properties.Resources.ConfigurationFileName);
			if (!reportSettings.Exists)
			{
				MessageBox.Show(Properties.Resources.FileNotFound + reportSettings.FullName, Properties.Resources.Error);
				status.Close();
				return;
			}

			FileInfo techProcess = new FileInfo(folderInfo.FullName + Properties.Resources.TechProcessFileName);
			if (!techProcess.Exists)
			{
				MessageBox.Show(Properties.Resources.FileNotFound + techProcess.FullName, Properties.Resources.Error);
				status.Close();
				return;
			}

			// EnumerateFiles reads only the top folder. The extension test is exact string
			// equality with the resource, so the configuration, tech-process and results files are
			// collected too if their extension matches.
			foreach (var file in folderInfo.EnumerateFiles())
			{
				if (file.Extension == Properties.Resources.XmlFileExtension) runPaths.Add(file.FullName);
			}

			if (runPaths.Count == 0)
			{
				MessageBox.Show(Properties.Resources.FilesNotFound + folder, Properties.Resources.Error);
				status.Close();
				return;
			}

			// startMinute and endMinute are set below only when the matching startup arguments
			// exist; otherwise they keep what this constructor gave them.
			IstraReportGenerator.IstraReportGenerator generator = new IstraReportGenerator.IstraReportGenerator(-1, -1);
			generator.reportSettingsFileName = reportSettings.FullName;
			generator.techProcessFileName = techProcess.FullName;
			generator.irw4ReportFiles = runPaths.ToArray();
			// Each generation step moves the status window on through its Next handler.
			generator.OnNextStepRun += status.Next;

			// int.Parse throws FormatException on a non-numeric interval argument, and nothing
			// here catches it.
			if(App.StartupArguments.ContainsKey(Properties.Resources.StartInterval)) generator.startMinute = int.Parse(App.StartupArguments[Properties.Resources.StartInterval]);
			if (App.StartupArguments.ContainsKey(Properties.Resources.EndInterval)) generator.endMinute = int.Parse(App.StartupArguments[Properties.Resources.EndInterval]);

			generator.MakeReports();

			// The bar is set to 100 once MakeReports returns.
			status.SetValue(Properties.Resources.Reports, 100);

			// The generator writes its data under the root of a new document whose root name comes
			// from the ReportSettings resource. The constructor later reads this file with
			// LoadFromFile.
			XmlDocument document = XmlHelper.CreateDocument(Properties.Resources.ReportSettings);

			generator.SaveToXml(document.DocumentElement);

			// The save path is built like reportSettingsFileName: this folder plus
			// ResultsFolderName.
			document.Save(folderInfo + Properties.Resources.ResultsFolderName);

			//Выставление одного времени для файлов
			FileInfo info = new FileInfo(folderInfo + Properties.Resources.ResultsFolderName);
			// Setting the write time to buildTime is what lets the constructor's check pass on the
			// next start. It must come after Save, because saving updates the write time.
			if(info != null)
			{
				info.LastWriteTimeUtc = buildTime;
			}

			status.Close();
		}

		#region Работа с окном
		/// <summary>Закрытие программы.</summary>
		private void exitButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}

		#endregion

		#region Выбор результатов
		/// <summary>Выбранные результаты.</summary>
		/// <returns></returns>
		RunResults selectedRun()
		{
			// Returns null when nothing is selected, and callers return early in that case. The
			// cast throws InvalidCastException if the selected item is not a RunResults.
			if (ReportSelector.SelectedItem != null)
			{
				return (RunResults)ReportSelector.SelectedItem;
			}

			return null;
		}

		#endregion

		#region Отчёты
		/// <summary>
		/// Starts the external report maker with the selected run's file. All four files must
		/// exist, and the first missing one is reported with nothing started. The tech-process file
		/// is only checked for presence and is not passed on.
		/// </summary>
		private void pdfReportButton_Click(object sender, RoutedEventArgs e)
		{
			//Формирование отчётов
			int currentRunIndex = ReportSelector.SelectedIndex;

			// Selector index i maps to run file i - 1, matching the offset set when the selector
			// was filled. The file name is joined to the collection's report directory.
			FileInfo runFile = new FileInfo(model.ReportDirectory + Properties.Resources.BackSlash + model.ReportGenerator.irw4ReportFiles[currentRunIndex - 1]);
			FileInfo reportRunnerFile = new FileInfo(model.ReportDirectory + Properties.Resources.BackSlash + Properties.Resources.ReportsRunFileName);
			// The tech-process name is appended to the directory without BackSlash, the same way
			// GenerateReports builds this path.
			FileInfo reportSettings = new FileInfo(model.ReportDirectory + Properties.Resources.TechProcessFileName);
			FileInfo reportMakerFile = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + Properties.Resources.ReportMakerName);

			var files = new List<FileInfo>
			{
				reportMakerFile,
                runFile,
				reportRunnerFile,
				reportSettings
			};

			foreach (var file in files)
			{
				if (!file.Exists)
				{
					MessageBox.Show(Properties.Resources.FileNotFound + file.FullName + Properties.Resources.ErrorLastSymbols, Properties.Resources.Error);
					return;
				}
			}

			var info = new ProcessStartInfo(reportMakerFile.FullName);
			// The run file path is the only argument, enclosed on both sides by the separator
			// resource.
			info.Arguments = Properties.Resources.CommandStringSeparator + runFile.FullName + Properties.Resources.CommandStringSeparator;

			Process.Start(info);
		}
		/// <summary>Графики.</summary>
		private void graphicReportButton_Click(object sender, RoutedEventArgs e)
		{
			//Формирование отчётов
			int currentRunIndex = ReportSelector.SelectedIndex;

			// Starts the graph report program with three arguments: the runner file, the run's
			// graph info file and a path derived from the run file. All four files are checked
			// first, and a missing one stops the launch with a message.
			FileInfo runFile = new FileInfo(model.ReportDirectory + Properties.Resources.BackSlash + model.ReportGenerator.irw4ReportFiles[currentRunIndex - 1]);
			FileInfo reportRunnerFile = new FileInfo(model.ReportDirectory + Properties.Resources.BackSlash + Properties.Resources.ReportsRunFileName);
			// The graph info file shares the run file's name up to its first dot. Example:
			// run5.out.xml gives run5 followed by the GraphInfoExtension resource. A name without
			// a dot makes IndexOf return -1, and Substring then throws.
			FileInfo reportSettings = new FileInfo(model.ReportDirectory + Properties.Resources.BackSlash + runFile.Name.Substring(0, runFile.Name.IndexOf('.')) + Properties.Resources.GraphInfoExtension);
			FileInfo reportMakerFile = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + Properties.Resources.GraphReportMaker);

			var files = new List<FileInfo>()
			{
				reportMakerFile,
				runFile,
				reportSettings,
				reportRunnerFile
			};

			// Checks the files in list order, so the program file is reported before the run file
			// when both are missing.
			foreach (var file in files)
			{
				if (!file.Exists)
				{
					MessageBox.Show(Properties.Resources.FileNotFound + file.FullName + Properties.Resources.ErrorLastSymbols, Properties.Resources.Error);
					return;
				}
			}

			var info = new ProcessStartInfo(reportMakerFile.FullName);
			info.Arguments = Properties.Resources.CommandStringSeparator + reportRunnerFile.FullName + Properties.Resources.CommandStringSeparator + reportSettings.FullName + Properties.Resources.CommandStringSeparator + runFile.FullName.Substring(0, runFile.FullName.Length - 1) + Properties.Resources.CommandStringSeparator;

			Process.Start(info);
		}

		/// <summary>
		/// Same launch as the PDF button, but only the maker and the run file are checked. The
		/// argument is closed with CommandStringSeparator2 instead of the plain separator.
		/// </summary>
		private void runReportButton_Click(object sender, RoutedEventArgs e)
		{
			//Формирование отчётов
			int currentRunIndex = ReportSelector.SelectedIndex;

			// Uses the same one-place offset between selector index and run file index as the
			// other buttons.
			FileInfo runFile = new FileInfo(model.ReportDirectory + Properties.Resources.BackSlash + model.ReportGenerator.irw4ReportFiles[currentRunIndex - 1]);
			FileInfo reportFile = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + Properties.Resources.ReportMakerName);

			var files = new List<FileInfo>
			{
				reportFile,
				runFile,
			};

			foreach (var file in files)
			{
				if (!file.Exists)
				{
					MessageBox.Show(Properties.Resources.FileNotFound + file.FullName + Properties.Resources.ErrorLastSymbols, Properties.Resources.Error);
					return;
				}
			}

			var info = new ProcessStartInfo(reportFile.FullName);
			info.Arguments = Properties.Resources.CommandStringSeparator + runFile.FullName + Properties.Resources.CommandStringSeparator2;

			Process.Start(info);
		}

		#endregion

		/// <summary>Вывод отчётов.</summary>
		private void viewRunReport(object sender, RoutedEventArgs e)
		{
			// The scope is created with the wait cursor and disposed on every exit, including the
			// early return when nothing is selected, so both building and display run inside it.
			using (new BusyCursorScope(Cursors.Wait))
			{
				RunResults run = selectedRun();

				if (run == null) return;

                // Per-run cache file in resultsDirectory. The template's
                // ReportSettingsBaseFileName token is replaced by the run number, so run 3 gets
                // the template name with 3 in place of that token.
                string runsInfoFile = resultsDirectory + Properties.Resources.BackSlash + runReportFileTemplate.Replace(Properties.Resources.ReportSettingsBaseFileName, run.runNumber.ToString());

                // The report is rebuilt unless a saved file exists and its BuildTime attribute
                // equals builTimeText. A missing attribute reads as the empty default, which never
                // equals the time text, so such a file is rebuilt.
                bool runReportChanged = true;

                if (File.Exists(runsInfoFile))
                {
                    XmlDocument document = new XmlDocument();
                    // With a null resolver, Load does not fetch external DTDs or entities the file
                    // refers to.
                    document.XmlResolver = null;

                    document.Load(runsInfoFile);

                    if (builTimeText != XmlHelper.GetStringFromAttributeValue(document.FirstChild, Properties.Resources.BuildTime, string.Empty))
                    {
                        runReportChanged = true;
                    }
                    else
                    {
                        runReportChanged = false;
                    }
                }

                if (runReportChanged)
                {
                    // Font sizes: 14 for section titles and 12 for table captions. The 2-point
                    // size is used for the empty text items placed between blocks as thin spacers.
                    Typeface font = new Typeface(new FontFamily(Properties.Resources.FamilyName), FontStyles.Italic, FontWeights.Bold, FontStretches.Normal);
                    double topFontSize = 14.0;
                    double tableFontSize = 12.0;
                    double betweenFontSize = 2.0;

                    ReportMaker maker = new ReportMaker();
                    // The window is the maker's listener. ProgressChange and ProgressEnd use the
                    // status window that ProgressBegin creates, so ProgressBegin must come first.
                    maker.Listener = this;

                    //Вывод общей информации
                    Report report = maker.NewReport(Properties.Resources.TestMakerReportName);
                    report.SetPagePrefix(Properties.Resources.PagePrefix);
                    report.HeaderText = HeaderBlock.Text;
                    //Общее
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.RunReport, System.Windows.TextAlignment.Center, font, 18.0));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.RunDescription, TextAlignment.Left, font, topFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    // The sentence is split into three runs so that only the verdict word is bold.
                    // isBadRun picks the Bad or the Good resource for the middle run.
                    Run[] runs = new Run[3];
                    runs[0] = new Run(); runs[0].Text = Properties.Resources.RunIs; runs[0].FontStyle = FontStyles.Italic;
                    runs[1] = new Run(); runs[1].Text = run.isBadRun ? Properties.Resources.Bad : Properties.Resources.Good; runs[1].FontStyle = FontStyles.Italic; runs[1].FontWeight = FontWeights.Bold;
                    runs[2] = new Run(); runs[2].Text = Properties.Resources.RunIs2; runs[2].FontStyle = FontStyles.Italic;

                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, runs, TextAlignment.Left, font, tableFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));

                    //Таблица с результатами моделирования
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.ResultTable, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    // Each table is copied with ToArray, so later changes to the run's lists do
                    // not reach the report.
                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, denceTableStyle, run.arrivalDepartureTable.ToArray()));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.StationDowntimes, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, denceTableStyle, run.formingDecapsulationTable.ToArray()));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.LocomotiveUtilization, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, denceTableStyle, run.loadingUnloadingTable.ToArray()));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));

                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));

                    // A separate Image is made for each graph rather than changing the Source of
                    // one instance, so each ImageItem keeps its own picture.
                    Image image = new Image();
                    image.Source = run.prostoiByStationGraph;
                    image.Stretch = Stretch.Uniform;

                    report.AddItem(new ImageItem(WpfReportMaker.Logic.PageType.Portrait, image, HorizontalAlignment.Center));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.LocomotiveUtilization2, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));

                    image = new Image();
                    image.Source = run.prostoiByParkGraph;
                    image.Stretch = Stretch.Uniform;

                    report.AddItem(new ImageItem(WpfReportMaker.Logic.PageType.Portrait, image, HorizontalAlignment.Center));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));

                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.ResourceUtilization, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.Arrivals, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, spareTableStyle, run.arrivalTable.ToArray()));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.Departures, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, departureTableStyle, run.departureTable.ToArray()));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    image = new Image();
                    image.Source = run.arrDepByParkGraph;
                    image.Stretch = Stretch.Uniform;

                    report.AddItem(new ImageItem(WpfReportMaker.Logic.PageType.Portrait, image, HorizontalAlignment.Center));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.ProcessingDescription, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.OtherData, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, additionalDataTableStyle, run.additionalDataTable.ToArray()));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    image = new Image();
                    image.Source = run.additionalDataGraph;
                    image.Stretch = Stretch.Uniform;

                    report.AddItem(new ImageItem(WpfReportMaker.Logic.PageType.Portrait, image, HorizontalAlignment.Center));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.OtherData, TextAlignment.Center, font, tableFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Center, font, betweenFontSize));

                    //Слабые места по структуре
                    report.AddItem(new NewlineItem(PageType.Portrait, 3, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.InfrastructureWeakPoints, TextAlignment.Left, font, topFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.HighlightDescription, TextAlignment.Left, font, tableFontSize));

                    // At most seven rows go into the summary: the count is the smaller of the
                    // table size and 7, and each guarded copy fills one slot. Example: 4 rows give
                    // a 4-slot array with rows 0 to 3; 12 rows give 7 slots with rows 0 to 6. An
                    // empty table gives an empty grid.
                    int structureWeakPointCount = run.structureWeakPointsTable.Count >= 7 ? 7 : run.structureWeakPointsTable.Count;

                    WeakPointsTableRow[] structureWeakPoints = new WeakPointsTableRow[structureWeakPointCount];
                    if (run.structureWeakPointsTable.Count > 0) structureWeakPoints[0] = run.structureWeakPointsTable[0];
                    if (run.structureWeakPointsTable.Count > 1) structureWeakPoints[1] = run.structureWeakPointsTable[1];
                    if (run.structureWeakPointsTable.Count > 2) structureWeakPoints[2] = run.structureWeakPointsTable[2];
                    if (run.structureWeakPointsTable.Count > 3) structureWeakPoints[3] = run.structureWeakPointsTable[3];
                    if (run.structureWeakPointsTable.Count > 4) structureWeakPoints[4] = run.structureWeakPointsTable[4];
                    if (run.structureWeakPointsTable.Count > 5) structureWeakPoints[5] = run.structureWeakPointsTable[5];
                    if (run.structureWeakPointsTable.Count > 6) structureWeakPoints[6] = run.structureWeakPointsTable[6];

                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, structureWeakPointsTableStyle, structureWeakPoints));

                    //Слабые места по технологии
                    report.AddItem(new NewlineItem(PageType.Portrait, 3, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.TechProcessWeakPoints, TextAlignment.Left, font, topFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.HighlightDescription, TextAlignment.Left, font, tableFontSize));

                    // Same seven-row cut for the technology table. Row order is kept, so the first
                    // seven rows of the list are shown.
                    int techdWeakPointCount = run.technologyWeakPointsTable.Count >= 7 ? 7 : run.technologyWeakPointsTable.Count;

                    WeakPointsTableRow[] techWeakPoints = new WeakPointsTableRow[techdWeakPointCount];
                    if (run.technologyWeakPointsTable.Count > 0) techWeakPoints[0] = run.technologyWeakPointsTable[0];
                    if (run.technologyWeakPointsTable.Count > 1) techWeakPoints[1] = run.technologyWeakPointsTable[1];
                    if (run.technologyWeakPointsTable.Count > 2) techWeakPoints[2] = run.technologyWeakPointsTable[2];
                    if (run.technologyWeakPointsTable.Count > 3) techWeakPoints[3] = run.technologyWeakPointsTable[3];
                    if (run.technologyWeakPointsTable.Count > 4) techWeakPoints[4] = run.technologyWeakPointsTable[4];
                    if (run.technologyWeakPointsTable.Count > 5) techWeakPoints[5] = run.technologyWeakPointsTable[5];
                    if (run.technologyWeakPointsTable.Count > 6) techWeakPoints[6] = run.technologyWeakPointsTable[6];

                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, technologyWeakPointsTableStyle, techWeakPoints));

                    //Загрузка ресурсов
                    report.AddItem(new NewlineItem(PageType.Portrait, 3, false));
                    report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.LocomotiveAndPersonalLoad, TextAlignment.Left, font, topFontSize));
                    report.AddItem(new NewlineItem(PageType.Portrait, false));

                    // The full locomotive table goes in uncut, unlike the two weak-point tables
                    // above.
                    report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, locoLoadTableStyle, run.locoLoadTable.ToArray()));

                    // The BuildTime stamp goes on the root before the reports are saved under it,
                    // so the next request can compare it with builTimeText.
                    XmlDocument runDocument = XmlHelper.CreateDocument(Properties.Resources.ReportSettings);

                    XmlHelper.SetAttributeValueForNode(runDocument.FirstChild, Properties.Resources.BuildTime, builTimeText);

                    // Make receives this window and returns the built reports, which are written
                    // under the stamped root and saved to the cache file.
                    Reports reports = maker.Make(this);

                    reports.SaveToXml(runDocument.FirstChild, RunInfoTypes.Types);

                    runDocument.Save(runsInfoFile);
                }

                // Display always reads the saved file, whether it was just written or reused, so
                // both cases show the same content. If no file exists here, nothing is shown.
                if (File.Exists(runsInfoFile))
                {
                    XmlDocument document = new XmlDocument();
                    document.XmlResolver = null;

                    document.Load(runsInfoFile);

                    Reports reports = new Reports();

                    // The style list lets the loader give each restored grid its table style.
                    reports.LoadFromXml(document.FirstChild, RunInfoTypes.Types, styles.ToArray());

                    ReportViewer.Show(reports);
                }
            }
		}

		/// <summary>Вывод отчётов с более расширенной информацией.</summary>
		private void viewRunFullReport(object sender, RoutedEventArgs e)
		{
			// Asks which detailed reports to build for the selected run, or whether to open the
			// saved set. The chooser is created before the selection check, so it is dropped
			// unused when no run is selected.
			ReportsChooser chooser = new ReportsChooser();

			RunResults currentRun = selectedRun();

			if (currentRun == null) return;

			string path = resultsDirectory;
            string runsInfoFile = path + Properties.Resources.BackSlash + runFullReportFileTemplate.Replace(Properties.Resources.ReportSettingsBaseFileName, currentRun.runNumber.ToString());
            // Same stamp test as the short report, applied to the full-report file name. Here the
            // result only decides what ApplyOptionState receives.
            bool runReportChanged = true;

            if (File.Exists(runsInfoFile))
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;

                document.Load(runsInfoFile);

                if (builTimeText != XmlHelper.GetStringFromAttributeValue(document.FirstChild, Properties.Resources.BuildTime, string.Empty))
                {
                    runReportChanged = true;
                }
                else
                {
                    runReportChanged = false;
                }
            }

            // ApplyOptionState receives false when the file is missing or stamped differently, and
            // true when its stamp matches builTimeText.
            if (runReportChanged)
            {
                chooser.ApplyOptionState(false);
            }
            else
            {
                chooser.ApplyOptionState(true);
            }

			// ShowDialog blocks until the chooser closes, and only a confirmed choice goes on.
			chooser.ShowDialog();

			if (!chooser.Confirmed) return;

			// IsChecked is bool?, so == true treats null as unchecked. If neither the build nor
			// the open option is checked, the method ends without doing anything.
			if (chooser.buildReport.IsChecked == true)
			{
				using (new BusyCursorScope(Cursors.Wait))
				{
					// Page prefixes start at 2 and go up by one for each report actually added, so
					// skipped reports leave no gap. Example: if only the technology and resource
					// reports are chosen, they get prefixes 2 and 3.
					int id = 2;

					Typeface font = new Typeface(new FontFamily(Properties.Resources.FamilyName), FontStyles.Italic, FontWeights.Bold, FontStretches.Normal);
					double topFontSize = 14.0;

					ReportMaker maker = new ReportMaker();
					maker.Listener = this;

					//Слабые места по технологии
					if (currentRun.technologyWeakPointsTable.Count > 0 && chooser.techWeakPointsBox.IsChecked == true)
					{
						Report report = maker.NewReport(Properties.Resources.TechnologyWeakPointsReport);
						report.HeaderText = HeaderBlock.Text + Properties.Resources.TechnologyWeakPointsText;
						report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
						report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.TechnologyWeakPoints, TextAlignment.Center, font, topFontSize));
						report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, technologyWeakPointsTableStyle, currentRun.technologyWeakPointsTable.ToArray()));

						id++;
					}

					ExtendWeakPointsTableRow[] techWeakPoints;
					// Flattened technology rows: each group's name appears only on its first child
					// row, and the rest have an empty name, which the loop below uses to split the
					// groups.
					techWeakPoints = getWeakPointsArrayExtend(currentRun.technologyWeakPointsTable);

					if (techWeakPoints.Length > 0 && chooser.techExtendWeakPointsBox.IsChecked == true)
					{
						Report report = maker.NewReport(Properties.Resources.TechProccessExtendedWeakPointsReportName);
						report.HeaderText = HeaderBlock.Text + Properties.Resources.TechnologyWeakPointsText2;
						report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
						report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.TechnologyWeakPoints2, TextAlignment.Center, font, topFontSize));
						id++;

						// A row with a non-empty name starts a new group. Before that, the
						// previous group's grid is added, followed by a page break when
						// line-by-line is checked. Each heading is an empty spacer line plus a
						// shaded run with the group name. Example: names A, '', '', B, '' give a
						// grid of three rows under A and one of two rows under B.
						List<ExtendWeakPointsTableRow> rows = null;
						for (int i = 0; i < techWeakPoints.Length; ++i)
						{
							var row = techWeakPoints[i];

							// rows is null only for the first row, so the first row always opens a
							// group even if its name is empty.
							if (rows == null || row.name != string.Empty)
							{
								if (rows != null)
								{
									report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, technologyExtendWeakPointsTableStyle, rows.ToArray()));

									// A null IsChecked counts as unchecked, the same as false.
									if (chooser.lineByLine.IsChecked != null)
									{
										if ((bool)chooser.lineByLine.IsChecked)
										{
											report.AddItem(new NewPage(PageType.Portrait));
										}
									}
								}

								rows = new List<ExtendWeakPointsTableRow>();

								report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Left, font, topFontSize));
								var text = new Run(Properties.Resources.SubsystemTechnology2 + Properties.Resources.QuotationMarksForReports + row.name);
								// The shaded background is the resource named AlternatingRowStyle.
								// The cast throws if that resource is not a Brush.
								text.Background = (Brush)this.FindResource(ResourceNames.AlternatingRowStyle);
								report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, text, TextAlignment.Left, font, topFontSize));

							}

							rows.Add(row);

							// The last group is added here because no later non-empty name will
							// flush it.
							if (i == techWeakPoints.Length - 1)
							{
								report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, technologyExtendWeakPointsTableStyle, rows.ToArray()));
							}
						}
					}

					//Слабые места обобщённых групп технологии
					if (currentRun.generalizedSubsystemTechnologyWeakPointsTable.Count > 0 && chooser.generalizedStructureExtendWeakPointsBox.IsChecked == true)
					{
						// These rows are used as they are, without flattening, and are grouped by
						// the same non-empty-name rule with the generalized style.
						Report report = maker.NewReport(Properties.Resources.WeakPsReportName);
						report.HeaderText = HeaderBlock.Text + Properties.Resources.WeakPsReportText;
						report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
						report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.AllSubsystems, TextAlignment.Center, font, topFontSize));
						id++;

						List<ExtendWeakPointsTableRow> rows = null;
						for (int i = 0; i < currentRun.generalizedSubsystemTechnologyWeakPointsTable.Count; ++i)
						{
							var row = currentRun.generalizedSubsystemTechnologyWeakPointsTable[i];

							if (rows == null || row.name != string.Empty)
							{
								if (rows != null)
								{
									report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, generalizedSubsystemTechnologyWeakPointsTableStyle, rows.ToArray()));

									if (chooser.lineByLine.IsChecked != null)
									{
										if ((bool)chooser.lineByLine.IsChecked)
										{
											report.AddItem(new NewPage(PageType.Portrait));
										}
									}
								}

								rows = new List<ExtendWeakPointsTableRow>();

								report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Left, font, topFontSize));
								var text = new Run(Properties.Resources.SubsystemTechnology + Properties.Resources.QuotationMarksForReports + row.name);
								text.Background = (Brush)this.FindResource(ResourceNames.AlternatingRowStyle);
								report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, text, TextAlignment.Left, font, topFontSize));

							}

							rows.Add(row);

							if (i == currentRun.generalizedSubsystemTechnologyWeakPointsTable.Count - 1)
							{
								report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, generalizedSubsystemTechnologyWeakPointsTableStyle, rows.ToArray()));
							}
						}
					}

					//Слабые места по структуре
					if (currentRun.structureWeakPointsTable.Count > 0)
					{
						if (chooser.structureWeakPointsBox.IsChecked == true)
						{
							// Both structure reports use the same table: this one with the short
							// style, the next with fullTableStyle. Each has its own checkbox.
							Report report = maker.NewReport(Properties.Resources.StructureWeakPointsReport);
							report.HeaderText = HeaderBlock.Text + Properties.Resources.StructureWeakPointsText;
							report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
							id++;
							report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.SubsystemInfrastructure, TextAlignment.Center, font, topFontSize));
							report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, structureWeakPointsTableStyle, currentRun.structureWeakPointsTable.ToArray()));
						}

						if (chooser.structureExtendWeakPointsBox.IsChecked == true)
						{
							Report report = maker.NewReport(Properties.Resources.StructureWeakPointsExtendReport);
							report.HeaderText = HeaderBlock.Text + Properties.Resources.StructureWeakPointsExtendText;
							report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
							id++;
							report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.SubsystemInfrastructure2, TextAlignment.Center, font, topFontSize));
							report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, fullTableStyle, currentRun.structureWeakPointsTable.ToArray()));
						}
					}

					ExtendWeakPointsTableRow[] structWeakPoints;
					// Flattened structure rows feed the grouped structure report, which has its
					// own checkbox separate from the two above.
					structWeakPoints = getWeakPointsArrayExtend(currentRun.structureWeakPointsTable);

					if (structWeakPoints.Length > 0 && chooser.structureExtendWeakPointsBox2.IsChecked == true)
					{
						Report report = maker.NewReport(Properties.Resources.StructureExtendedWeakPointsReport);
						report.HeaderText = HeaderBlock.Text + Properties.Resources.StructureExtendedText;
						report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
						report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.SubsystemInfrastructure3, TextAlignment.Center, font, topFontSize));
						id++;

						List<ExtendWeakPointsTableRow> rows = null;
						for (int i = 0; i < structWeakPoints.Length; ++i)
						{
							var row = structWeakPoints[i];

							if (rows == null || row.name != string.Empty)
							{
								if (rows != null)
								{
									report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, structureExtendWeakPointsTableStyle, rows.ToArray()));

									if (chooser.lineByLine.IsChecked != null)
									{
										if ((bool)chooser.lineByLine.IsChecked)
										{
											report.AddItem(new NewPage(PageType.Portrait));
										}
									}
								}

								rows = new List<ExtendWeakPointsTableRow>();

								report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Left, font, topFontSize));
								var text = new Run(Properties.Resources.InfrastructureSubsystem + Properties.Resources.QuotationMarksForReports + row.name);
								text.Background = (Brush)this.FindResource(ResourceNames.AlternatingRowStyle);
								report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, text, TextAlignment.Left, font, topFontSize));

							}

							rows.Add(row);

							if (i == structWeakPoints.Length - 1)
							{
								report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, structureExtendWeakPointsTableStyle, rows.ToArray()));
							}
						}
					}

					//Загрузка ресурсов
					if (currentRun.resourceLoadTable.Count > 0)
					{
						// The plain resource-load report uses resourceLoadTableStyle. The next
						// one, under locoExtendBox, shows the same table with the extended style
						// and header, under the same report name.
						if (chooser.resourceLoadBox.IsChecked == true)
						{
							Report report = maker.NewReport(Properties.Resources.ResourceLoadReportName);
							report.HeaderText = HeaderBlock.Text + Properties.Resources.ResourceLoadReportText;
							report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
							id++;
							report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.ResourceLoadReportText2, TextAlignment.Center, font, topFontSize));
							report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, resourceLoadTableStyle, currentRun.resourceLoadTable.ToArray()));
						}

						if (chooser.locoExtendBox.IsChecked == true)
						{
							Report report = maker.NewReport(Properties.Resources.ResourceLoadReportName);
							report.HeaderText = HeaderBlock.Text + Properties.Resources.ResourceLoadReportText3;
							report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
							id++;
							report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.ResourceLoadReport, TextAlignment.Center, font, topFontSize));
							report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, resourceLoadExtendTableStyle, currentRun.resourceLoadTable.ToArray()));
						}
					}

					//Загрузка локомотивов
					if (currentRun.locoLoadTable.Count > 0)
					{
						if (chooser.locoLoadBox.IsChecked == true)
						{
							Report report = maker.NewReport(Properties.Resources.LocomotiveLoadReportName);
							report.HeaderText = HeaderBlock.Text + Properties.Resources.LocomotiveLoadReportText;
							report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
							id++;
							report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.LocomotiveLoadReport, TextAlignment.Center, font, topFontSize));
							report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, locoLoadTableStyle, currentRun.locoLoadTable.ToArray()));
						}
					}

					// Built from the nested rows of locoLoadTable. It is skipped when flattening
					// yields no rows, for example when no locomotive row has additional rows.
					if (chooser.locoExtendBox2.IsChecked == true)
					{
						ExtendLocoLoadTableRow[] locoLoadInfo;
						locoLoadInfo = getLocoLoadTableRowExtend(currentRun.locoLoadTable);

						if (locoLoadInfo.Length > 0)
						{
							Report report = maker.NewReport(Properties.Resources.LocomotiveLoadExtendReportName);
							report.HeaderText = HeaderBlock.Text + Properties.Resources.LocomotiveLoadExtendReportText;
							report.SetPagePrefix(id + Properties.Resources.WhitespaceSymbol);
							id++;
							report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, Properties.Resources.LocomotiveLoadExtendText, TextAlignment.Center, font, topFontSize));

							List<ExtendLocoLoadTableRow> rows = null;
							for (int i = 0; i < locoLoadInfo.Length; ++i)
							{
								var row = locoLoadInfo[i];

								// Groups split on the group column here, because the flattened
								// locomotive rows carry the parent name in group and the child
								// name in name.
								if (rows == null || row.group != string.Empty)
								{
									if (rows != null)
									{
										report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, locoLoadSmallTableStyle, rows.ToArray()));

										if (chooser.lineByLine.IsChecked != null)
										{
											if ((bool)chooser.lineByLine.IsChecked)
											{
												report.AddItem(new NewPage(PageType.Portrait));
											}
										}
									}

									rows = new List<ExtendLocoLoadTableRow>();
									report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, string.Empty, TextAlignment.Left, font, topFontSize));
									var text = new Run(row.group);
									text.Background = (Brush)this.FindResource(ResourceNames.AlternatingRowStyle);
									report.AddItem(new TextItem(WpfReportMaker.Logic.PageType.Portrait, text, TextAlignment.Left, font, topFontSize));
								}

								rows.Add(row);

								if (i == locoLoadInfo.Length - 1)
								{
									report.AddItem(new DataGridItem(WpfReportMaker.Logic.PageType.Portrait, locoLoadSmallTableStyle, rows.ToArray()));
								}
							}
						}
					}

					// Unlike the short report, this set is rebuilt and saved each time the build
					// option is chosen, even when the cached file is current.
					XmlDocument runDocument = XmlHelper.CreateDocument(Properties.Resources.ReportSettings);

					XmlHelper.SetAttributeValueForNode(runDocument.FirstChild, Properties.Resources.BuildTime, builTimeText);

					Reports reports = maker.Make(this);

					reports.SaveToXml(runDocument.FirstChild, RunInfoTypes.Types);

					runDocument.Save(runsInfoFile);

					// The displayed reports are reloaded from the document in memory rather than
					// from disk, and the style list gives them their styles back.
					reports = new Reports();

					reports.LoadFromXml(runDocument.FirstChild, RunInfoTypes.Types, styles.ToArray());

					ReportViewer.Show(reports);
				}

				return;
			}
			else if (chooser.openReport.IsChecked == true)
			{
				{
					// Loads whatever file is at runsInfoFile without checking its stamp. Load
					// throws if the file does not exist.
					XmlDocument runDocument = new XmlDocument();
					runDocument.XmlResolver = null;
					runDocument.Load(runsInfoFile);

					Reports reports = new Reports();

					reports.LoadFromXml(runDocument.FirstChild, RunInfoTypes.Types, styles.ToArray());

					ReportViewer.Show(reports);
				}

				return;
			}
		}

		/// <summary>Загрузка локомотивов.</summary>
		ExtendLocoLoadTableRow[] getLocoLoadTableRowExtend(List<LocoLoadTableRow> rows)
		{
			// Flattens each locomotive row into its additional rows. Only the first child of each
			// parent carries the parent's name as group text. Example: parent A with children x,
			// y, z gives (A, x), ('', y), ('', z). A parent without additional rows adds nothing,
			// and an empty input gives an empty array.
			List<ExtendLocoLoadTableRow> extendLocoInfo = new List<ExtendLocoLoadTableRow>();

			bool isFirstRow;

			foreach (var row in rows)
			{
				// The flag is reset for each parent so that the parent's first child gets the
				// name.
				isFirstRow = true;
				foreach (var additionalRow in row.additionalRows)
				{
					string groupText = string.Empty;

					if (isFirstRow == true)
					{
						groupText = row.name;
						isFirstRow = false;
					}

					// The child's green, red and orange percentages, useful and idle values are
					// copied in that order. No parent value other than the name is used.
					var rowExtend = new ExtendLocoLoadTableRow(groupText, additionalRow.name, additionalRow.percentGreen, additionalRow.percentRed, additionalRow.percentOrange, additionalRow.usefull, additionalRow.idle);

					extendLocoInfo.Add(rowExtend);
				}

			}

			return extendLocoInfo.ToArray();
		}

		/// <summary>Слабые места.</summary>
		ExtendWeakPointsTableRow[] getWeakPointsArrayExtend(List<WeakPointsTableRow> rows)
		{
			// Same flattening for weak-point rows: children keep their order, and only the first
			// child of each parent carries the parent's name. The report loops split groups on
			// that name.
			List<ExtendWeakPointsTableRow> extendTechWeakPoints = new List<ExtendWeakPointsTableRow>();

			bool isFirstRow;

			foreach (var row in rows)
			{
				isFirstRow = true;
				foreach (var additionalRow in row.additionalRows)
				{
					string groupText = string.Empty;

					if (isFirstRow == true)
					{
						groupText = row.name;
						isFirstRow = false;
					}

					// Copies the child's orange and red percentages, fact, sum and average. No
					// parent value other than the name is used.
					var rowExtend = new ExtendWeakPointsTableRow(groupText, additionalRow.name, additionalRow.percentOrange, additionalRow.percentRed, additionalRow.fact, additionalRow.summ, additionalRow.average);

					extendTechWeakPoints.Add(rowExtend);
				}

			}

			return extendTechWeakPoints.ToArray();
		}

		#region Обработка статуса

		public void ProgressBegin(string text, string additionalParameter)
		{
			// Each call creates and shows a new status window starting at 0 percent, replacing the
			// reference to any earlier one.
			handlerStatus = new frmStatus();
			handlerStatus.SetValue(text, additionalParameter, 0);
			handlerStatus.Show();
		}

		public void ProgressChange(string stepText, int stepValue, int stepSummValue)
		{
			// The cast to double avoids integer division: step 3 of 12 gives 3.0 / 12 * 100 = 25.
			// A total of zero yields infinity or NaN instead of an exception.
			handlerStatus.SetValue(stepText, (double)stepValue / stepSummValue * 100.0);
		}

		public void ProgressEnd()
		{
			// Relies on ProgressBegin having run. handlerStatus keeps its reference after closing.
			handlerStatus.Close();
		}
		#endregion

		/// <summary>Ресайзим окно.</summary>
		private void ResizeWindow(object sender, RoutedEventArgs e)
		{
			// Keeps tooltips open for Int32.MaxValue milliseconds on every element type. WPF
			// accepts only one metadata override per type, so this must run only once per process.
			ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject), new FrameworkPropertyMetadata(Int32.MaxValue));
			// Maximizing and then restoring to Normal with explicit bounds places the borderless
			// window over the work area, which leaves out the taskbar.
			this.WindowStyle = WindowStyle.None;
			this.WindowState = WindowState.Maximized;
			this.ResizeMode = ResizeMode.CanMinimize;

			this.Width = SystemParameters.WorkArea.Width;
			this.Height = SystemParameters.WorkArea.Height;
			this.Left = 0;
			this.Top = 0;

			this.WindowState = WindowState.Normal;

			// Measure fills ContentScroller.DesiredSize, which the width limits below depend on.
			this.Measure(new Size(this.Width, this.Height));

			//Ставим размер для элементов под размер окна
			if (PrimaryViewbox.Width >= ContentScroller.DesiredSize.Width) { PrimaryViewbox.Width = ContentScroller.DesiredSize.Width - 60; }
			// Each panel at least as wide as the measured scroller is narrowed to the scroller
			// width minus 60. Example: scroller 1200 and panel 1300 give 1140; a panel of 1000 is
			// left as it is. An unset Width is NaN, and NaN >= any number is false, so such panels
			// are skipped.
			if (SecondaryViewbox.Width >= ContentScroller.DesiredSize.Width) { SecondaryViewbox.Width = ContentScroller.DesiredSize.Width - 60; }
			if (SummaryViewbox.Width >= ContentScroller.DesiredSize.Width) { SummaryViewbox.Width = ContentScroller.DesiredSize.Width - 60; }
			if (ChartViewbox.Width >= ContentScroller.DesiredSize.Width) { ChartViewbox.Width = ContentScroller.DesiredSize.Width - 60; }
			if (TopPanel.Width >= ContentScroller.DesiredSize.Width) { TopPanel.Width = ContentScroller.DesiredSize.Width - 60; }
			if (SummaryGrid.Width >= ContentScroller.DesiredSize.Width) { SummaryGrid.Width = ContentScroller.DesiredSize.Width - 60; }
			if (ChartPanel.Width >= ContentScroller.DesiredSize.Width) { ChartPanel.Width = ContentScroller.DesiredSize.Width - 60; }
			if (SummaryPanel.Width >= ContentScroller.DesiredSize.Width) { SummaryPanel.Width = ContentScroller.DesiredSize.Width - 60; }
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// handlerStatus is set only after ProgressBegin has run. Closing the main window then
			// also closes that status window.
			if (handlerStatus != null)
			{
				handlerStatus.Close();
			}
		}

		/// <summary>Свернуть окно.</summary>
		private void toTray(object sender, RoutedEventArgs e)
		{
			this.WindowState = WindowState.Minimized;
		}

		private void reportsCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Builds the tooltip for the selected entry. Run number 0 gets the all-intervals text
			// and no label part. Any other number gets the interval text with its number and ends
			// with the run's label. Bad rate and bad count come from the run either way.
			RunResults info = (RunResults)ReportSelector.SelectedItem;

			ReportSelector.ToolTip = (info.runNumber == 0 ? Properties.Resources.AllIntervals : Properties.Resources.IntervalWithNumber + info.runNumber.ToString()) + Properties.Resources.StartWithTime + info.GetBadRate() + Properties.Resources.EndWithTimeText + info.GetBadCount().ToString() + (info.runNumber == 0 ? string.Empty : Properties.Resources.OrdinalNumberIsText + info.GetLabel());
        }
    }
}
