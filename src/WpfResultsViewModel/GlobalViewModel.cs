/*
 * Declares data holders for a WPF results view. runInfo collects, for one numbered run, the
 * tables, graphs and summary figures that views can bind to, and exposes two computed display
 * strings. Obj pairs a name with a group. Nothing here fills the tables. The runInfo constructor
 * only starts each list empty and each visibility as Visible, so bindings see empty collections
 * rather than null.
 */
using IstraReportGenerator;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using WpfResultsViewModel.Properties;
using WpfResultsViewModel.Utils;
using Additionals;

namespace WpfResultsViewModel
{
	/// <summary>
	/// Every collection has a public setter, so callers may replace a whole list instead of adding
	/// to the one the constructor created.
	/// </summary>
	public class runInfo
	{
		public string FileName { get; set; }
		public int runNumber { get; set; }
		public Visibility additionalButtonsVisibility { get; set; }
		public Visibility additionalTableVisibility { get; set; }
		public Visibility removedTableVisibility { get; set; }
		public List<ArrDepTableRow> arrivalDepartureTable { get; set; }
		public List<ArrDepTableRow> formingDecapsulationTable { get; set; }
		public List<ArrDepTableRow> loadingUnloadingTable { get; set; }
		public List<ArrDepTableRow> arrivalTable { get; set; }
		public List<ArrDepTableRow> departureTable { get; set; }
		public List<FlowsTableRow> flowsTable { get; set; }
		public List<RemovedTableRow> removedTable { get; set; }
		public List<AdditionalTableRow> additionalDataTable { get; set; }
		public List<WeakPointsTableRow> technologyWeakPointsTable { get; set; }
		public List<ExtendWeakPointsTableRow> generalizedSubsystemTechnologyWeakPointsTable { get; set; }
		public List<WeakPointsTableRow> structureWeakPointsTable { get; set; }
		public List<ResourceLoadTableRow> resourceLoadTable { get; set; }
		public List<LocoLoadTableRow> locoLoadTable { get; set; }

		/// <summary>
		/// The constructor does not set these graphs, so they stay null until assigned.
		/// </summary>
		public DrawingImage prostoiByStationGraph { get; set; }
		public DrawingImage prostoiByParkGraph { get; set; }
		public DrawingImage arrDepByParkGraph { get; set; }
		public DrawingImage additionalDataGraph { get; set; }

		/// <summary>
		/// A plain settable value; nothing in this class reads it.
		/// </summary>
		public int rundomStartValue { get; set; }
		public bool isBadRun { get; set; }
		public int badTrainsCount { get; set; }
		public double vagonDelayForStation { get; set; }
		/// <summary>
		/// For example, runNumber 3 gives "№ 3".
		/// </summary>
		public string description => "№ " + runNumber;
		/// <summary>
		/// Builds the summary line from the bad-run flag, train count and delay. For example,
		/// isBadRun true, badTrainsCount 2 and vagonDelayForStation 1.5 give "- 2 поездов; простой
		/// 1.5". runNumber 0 wraps the result in parentheses. The double is formatted with the
		/// current culture, so the decimal separator may be a comma.
		/// </summary>
		public string additional { 
			get {
				var resString = "";

				if (isBadRun)
				{
					resString = $"- {badTrainsCount} поездов; простой {vagonDelayForStation}";
				}
				else
				{
					resString = $"простой {vagonDelayForStation}";
				}

				if (runNumber == 0)
				{
					resString = "( " + resString + " )";
				}

				return resString;
			}
		}

		// Доп.вкладка
		public List<ByHoursTableRow> arrDepFormRasformByHoursTable { get; set; }
		public List<ByHoursTableRow> vagonCountByHoursTable { get; set; }
		public List<ByHoursTableRow> operationDelayHoursTable { get; set; }

		/// <summary>
		/// Starts all list properties empty and all three visibility flags Visible; graphs and
		/// scalar fields keep their defaults.
		/// </summary>
		public runInfo() {
			additionalButtonsVisibility = Visibility.Visible;
			additionalTableVisibility = Visibility.Visible;
			removedTableVisibility = Visibility.Visible;					

			arrivalDepartureTable = new List<ArrDepTableRow>();
			formingDecapsulationTable = new List<ArrDepTableRow>();
			loadingUnloadingTable = new List<ArrDepTableRow>();
			arrivalTable = new List<ArrDepTableRow>();
			departureTable = new List<ArrDepTableRow>();
			flowsTable = new List<FlowsTableRow>();
			removedTable = new List<RemovedTableRow>();
			additionalDataTable = new List<AdditionalTableRow>();
			technologyWeakPointsTable = new List<WeakPointsTableRow>();
			generalizedSubsystemTechnologyWeakPointsTable = new List<ExtendWeakPointsTableRow>();
			structureWeakPointsTable = new List<WeakPointsTableRow>();			
			resourceLoadTable = new List<ResourceLoadTableRow>();
			locoLoadTable = new List<LocoLoadTableRow>();

			// Доп.вкладка
			arrDepFormRasformByHoursTable = new List<ByHoursTableRow>();
			vagonCountByHoursTable = new List<ByHoursTableRow>();
			operationDelayHoursTable = new List<ByHoursTableRow>();
		}
	}

	/// <summary>
	/// A plain name and group pair; the constructor stores both arguments without checks.
	/// </summary>
	public class Obj
	{
		public string Name { get; set; }
		public string Group { get; set; }

		public Obj(string Name, string Group)
        {
			this.Name = Name;
			this.Group = Group;
		}
	}
}
