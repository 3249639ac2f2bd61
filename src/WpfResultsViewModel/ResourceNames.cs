/*
 * Holds string keys as constants, each equal to its own constant name, so every key is spelled in
 * one place.
 */
namespace WpfResultsViewModel
{
	/// <summary>Ключи ресурсов приложения (App.xaml).</summary>
	internal static class ResourceNames
	{
		/// <summary>
		/// Lookup by resource key is an exact string match, so each value must stay equal to the
		/// key of its resource; renaming a constant alone does not change the key, but editing its
		/// text does.
		/// </summary>
		public const string DenseTableStyle = "DenseTableStyle";
		public const string SpareTableStyle = "SpareTableStyle";
		public const string DepartureTableStyle = "DepartureTableStyle";
		public const string AdditionalDataStyle = "AdditionalDataStyle";
		public const string TechnologyWeakPointsTableStyle = "TechnologyWeakPointsTableStyle";
		public const string TechnologyExtendWeakPointsTableStyle = "TechnologyExtendWeakPointsTableStyle";
		public const string GeneralizedSubsystemTechnologyWeakPointsTableStyle = "GeneralizedSubsystemTechnologyWeakPointsTableStyle";
		public const string StructureWeakPointsTableStyle = "StructureWeakPointsTableStyle";
		public const string FullTableStyle = "FullTableStyle";
		public const string StructureExtendWeakPointsTableStyle = "StructureExtendWeakPointsTableStyle";
		public const string ResourceLoadTableStyle = "ResourceLoadTableStyle";
		public const string ResourceLoadExtendTableStyle = "ResourceLoadExtendTableStyle";
		public const string LocoLoadTableStyle = "LocoLoadTableStyle";
		public const string LocoLoadSmallTableStyle = "LocoLoadSmallTableStyle";
		/// <summary>Кисть выделения заголовков групп.</summary>
		public const string AlternatingRowStyle = "AlternatingRowStyle";
	}
}
