/*
 * Gives three inherited runInfo members get/set pairs: the label is FileName, the bad count
 * badTrainsCount and the bad rate vagonDelayForStation.
 */
namespace WpfResultsViewModel
{
	/// <summary>Результаты одного прогона для показа.</summary>
	public class RunResults : runInfo
	{
		public void SetLabel(string label) { FileName = label; }
		public string GetLabel() { return FileName; }
		public void SetBadCount(int count) { badTrainsCount = count; }
		public int GetBadCount() { return badTrainsCount; }
		public void SetBadRate(double rate) { vagonDelayForStation = rate; }
		public double GetBadRate() { return vagonDelayForStation; }
	}
}
