using Microsoft.Win32;

namespace ZusiKlassenLib
{
	/// <summary>
	/// The installed simulator
	/// </summary>
	public static class Zusi
	{
		private static string _zusiDataPath;

		/// <summary>
		/// The simulator's data folder as its installation registers it
		/// </summary>
		public static string ZusiDataPath
		{
			get { return _zusiDataPath ?? (_zusiDataPath = ReadDataPath()); }
			set { _zusiDataPath = value; }
		}

		private static string ReadDataPath()
		{
			foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
			{
				using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view).OpenSubKey(@"SOFTWARE\Zusi3"))
				{
					if (key?.GetValue("DatenVerzeichnis") is string path)
						return path;
				}
			}
			return null;
		}
	}
}
