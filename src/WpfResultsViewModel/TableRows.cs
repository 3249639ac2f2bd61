/*
 * Defines the row classes of the report tables, which are also written to XML and read back with
 * XmlSerializer. Each class has public read/write properties and a public parameterless
 * constructor, which XmlSerializer needs to rebuild a row; the other constructors only copy their
 * arguments into properties. The object-typed Tag members carry XmlIgnore, so they are not written
 * and are null on rows read back from XML. RunInfoTypes lists the row types to hand the serializer
 * as known types.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WpfResultsViewModel
{
	/// <summary>Типы строк, попадающих в таблицы отчётов (для сохранения отчётов в XML).</summary>
	internal static class RunInfoTypes
	{
		/// <summary>
		/// XmlSerializer can write an object held only as object, or inside an object array, only
		/// if its type was given to it beforehand, so a row type missing here fails when saved that
		/// way. Row types reached through a typed member, such as LocoLoadAdditionalTableRow in
		/// additionalRows, are found by the serializer from that member's declared type.
		/// </summary>
		public static readonly Type[] Types =
		{
			typeof(ArrDepTableRow), typeof(AdditionalTableRow), typeof(WeakPointsTableRow), typeof(ExtendWeakPointsTableRow),
			typeof(ResourceLoadTableRow), typeof(LocoLoadTableRow), typeof(ExtendLocoLoadTableRow)
		};
	}

	/// <summary>Показатель и его значение.</summary>
	public class ArrDepTableRow
	{
		public string name { get; set; }
		public double value { get; set; }

		/// <summary>
		/// XmlSerializer creates the row with this constructor and then sets each property it reads
		/// from XML, so removing it breaks loading.
		/// </summary>
		public ArrDepTableRow() { }

		public ArrDepTableRow(string name, double value)
		{
			this.name = name;
			this.value = value;
		}
	}

	/// <summary>Отставленные поезда.</summary>
	public class RemovedTableRow
	{
		public string name { get; set; }
		public double value { get; set; }
		public string text { get; set; }

		public RemovedTableRow() { }

		public RemovedTableRow(string name, double value, string text)
		{
			this.name = name;
			this.value = value;
			this.text = text;
		}
	}

	/// <summary>Вагоны и партии по приходу и уходу, простой в часах.</summary>
	public class AdditionalTableRow
	{
		public string name { get; set; }
		public double plusParties { get; set; }
		public double plusVagons { get; set; }
		public double minusParties { get; set; }
		public double minusVagons { get; set; }
		public double prostoi { get; set; }

		public AdditionalTableRow() { }

		public AdditionalTableRow(string name, double plusParties, double plusVagons, double minusParties, double minusVagons, double prostoi)
		{
			this.name = name;
			this.plusParties = plusParties;
			this.plusVagons = plusVagons;
			this.minusParties = minusParties;
			this.minusVagons = minusVagons;
			this.prostoi = prostoi;
		}
	}

	/// <summary>Значения по часам суток.</summary>
	public class ByHoursTableRow
	{
		public string name { get; set; }
		public double[] h { get; set; }

		public ByHoursTableRow() { }

		public ByHoursTableRow(string name, double[] h)
		{
			this.name = name;
			// Stores the caller's array itself rather than a copy, so later changes to that array
			// also show in this row.
			this.h = h;
		}
	}

	/// <summary>Характеристики потоков.</summary>
	public class FlowsTableRow
	{
		public string name { get; set; }
		public double percentRed { get; set; }
		public double plusVagons { get; set; }
		public double plusParties { get; set; }
		public double minusVagons { get; set; }
		public double minusParties { get; set; }
		public double prostoi { get; set; }
		/// <summary>
		/// Tag can hold any object and is left out of the XML, so a row read back from XML has Tag
		/// null.
		/// </summary>
		[XmlIgnore]
		public object Tag { get; set; }
	}

	/// <summary>Слабое место схемы или техпроцесса.</summary>
	public class WeakPointsTableRow
	{
		public string name { get; set; }
		public double percentOrange { get; set; }
		public double percentRed { get; set; }
		public string fact { get; set; }
		public string summ { get; set; }
		public string average { get; set; }
		public string load { get; set; }
		/// <summary>
		/// No constructor sets count; it stays null until assigned directly.
		/// </summary>
		public string count { get; set; }
		[XmlIgnore]
		public object Tag { get; set; }
		[XmlIgnore]
		public object Tag2 { get; set; }
		/// <summary>
		/// Nested rows of the same type; XmlSerializer writes them as child elements inside this
		/// row's element, so rows can nest to any depth.
		/// </summary>
		public List<WeakPointsTableRow> additionalRows { get; set; }

		public WeakPointsTableRow()
		{
			// Both other constructors chain here through this(), so additionalRows starts as an
			// empty list and is never null right after construction.
			additionalRows = new List<WeakPointsTableRow>();
		}

		public WeakPointsTableRow(string name, double percentOrange, double percentRed, string fact, string summ, string average, string load) : this()
		{
			this.name = name;
			this.percentOrange = percentOrange;
			this.percentRed = percentRed;
			this.fact = fact;
			this.summ = summ;
			this.average = average;
			this.load = load;
		}

		/// <summary>
		/// Shorter form: percentRed stays 0 and load stays null.
		/// </summary>
		public WeakPointsTableRow(string name, double percentOrange, string fact, string summ, string average) : this()
		{
			this.name = name;
			this.percentOrange = percentOrange;
			this.fact = fact;
			this.summ = summ;
			this.average = average;
		}
	}

	/// <summary>Слабое место внутри группы; имя группы стоит только в первой строке группы.</summary>
	public class ExtendWeakPointsTableRow
	{
		public string name { get; set; }
		public string subName { get; set; }
		public double percentOrange { get; set; }
		public double percentRed { get; set; }
		public string fact { get; set; }
		public string summ { get; set; }
		public string average { get; set; }
		public string count { get; set; }
		[XmlIgnore]
		public object Tag { get; set; }

		public ExtendWeakPointsTableRow() { }

		/// <summary>
		/// count is not a parameter here and stays null until assigned directly.
		/// </summary>
		public ExtendWeakPointsTableRow(string name, string subName, double percentOrange, double percentRed, string fact, string summ, string average)
		{
			this.name = name;
			this.subName = subName;
			this.percentOrange = percentOrange;
			this.percentRed = percentRed;
			this.fact = fact;
			this.summ = summ;
			this.average = average;
		}
	}

	/// <summary>Загрузка ресурса: доли суток и время занятости технологией, задержками и вагонами.</summary>
	public class ResourceLoadTableRow
	{
		public string name { get; set; }
		public double percentTechnology { get; set; }
		public double percentDelays { get; set; }
		public double percentVagons { get; set; }
		public string technology { get; set; }
		public string delays { get; set; }
		public string vagons { get; set; }
		public string total { get; set; }
		public string delayBecause { get; set; }
		[XmlIgnore]
		public object Tag { get; set; }
		[XmlIgnore]
		public object Tag2 { get; set; }

		public ResourceLoadTableRow() { }

		public ResourceLoadTableRow(string name, double percentTechnology, double percentDelays, double percentVagons, string technology, string delays, string vagons, string total, string delayBecause)
		{
			this.name = name;
			this.percentTechnology = percentTechnology;
			this.percentDelays = percentDelays;
			this.percentVagons = percentVagons;
			this.technology = technology;
			this.delays = delays;
			this.vagons = vagons;
			this.total = total;
			this.delayBecause = delayBecause;
		}
	}

	/// <summary>Загрузка локомотива.</summary>
	public class LocoLoadTableRow
	{
		public string name { get; set; }
		public double percentGreen { get; set; }
		public double percentRed { get; set; }
		public double percentOrange { get; set; }
		public string usefull { get; set; }
		public string idle { get; set; }
		public string full { get; set; }
		public string cycles { get; set; }
		[XmlIgnore]
		public object Tag { get; set; }
		public List<LocoLoadAdditionalTableRow> additionalRows { get; set; }

		public LocoLoadTableRow()
		{
			// As in WeakPointsTableRow, the other constructor chains here, so additionalRows is
			// never null right after construction.
			additionalRows = new List<LocoLoadAdditionalTableRow>();
		}

		/// <summary>
		/// The percent parameters come in the order green, red, orange, unlike WeakPointsTableRow,
		/// whose order is orange, red; all are doubles, so a swapped call still compiles and puts
		/// the values in the wrong columns.
		/// </summary>
		public LocoLoadTableRow(string name, double percentGreen, double percentRed, double percentOrange, string usefull, string idle, string full, string cycles) : this()
		{
			this.name = name;
			this.percentGreen = percentGreen;
			this.percentRed = percentRed;
			this.percentOrange = percentOrange;
			this.usefull = usefull;
			this.idle = idle;
			this.full = full;
			this.cycles = cycles;
		}
	}

	/// <summary>Загрузка локомотива на одной операции.</summary>
	public class LocoLoadAdditionalTableRow
	{
		public string name { get; set; }
		public double percentGreen { get; set; }
		public double percentRed { get; set; }
		public double percentOrange { get; set; }
		public string usefull { get; set; }
		public string idle { get; set; }
		[XmlIgnore]
		public object Tag { get; set; }

		public LocoLoadAdditionalTableRow() { }

		public LocoLoadAdditionalTableRow(string name, double percentGreen, double percentRed, double percentOrange, string usefull, string idle)
		{
			this.name = name;
			this.percentGreen = percentGreen;
			this.percentRed = percentRed;
			this.percentOrange = percentOrange;
			this.usefull = usefull;
			this.idle = idle;
		}
	}

	/// <summary>Операция локомотива; имя локомотива (group) стоит только в первой строке группы.</summary>
	public class ExtendLocoLoadTableRow
	{
		public string group { get; set; }
		public string name { get; set; }
		public double percentGreen { get; set; }
		public double percentRed { get; set; }
		public double percentOrange { get; set; }
		public string usefull { get; set; }
		public string idle { get; set; }

		public ExtendLocoLoadTableRow() { }

		public ExtendLocoLoadTableRow(string group, string name, double percentGreen, double percentRed, double percentOrange, string usefull, string idle)
		{
			this.group = group;
			this.name = name;
			this.percentGreen = percentGreen;
			this.percentRed = percentRed;
			this.percentOrange = percentOrange;
			this.usefull = usefull;
			this.idle = idle;
		}
	}
}
