using System.Collections.Generic;
using System.Windows;

namespace WpfResultsViewModel
{
	/// <summary>
	/// Логика взаимодействия для App.xaml
	/// </summary>
	public partial class App : Application
	{
		/// <summary>Аргументы запуска вида имя=значение.</summary>
		public static Dictionary<string, string> StartupArguments = new Dictionary<string, string>();

		public App()
		{
			// Библиотеки лежат в ресурсах сборки, загрузчик подключается до первого обращения к ним.
			Costura.AssemblyLoader.Attach();
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			foreach (string argument in e.Args)
			{
				int index = argument.IndexOf('=');
				if (index > 0) StartupArguments[argument.Substring(0, index)] = argument.Substring(index + 1);
			}

			new MainWindow().Show();
		}
	}
}
