/*
 * Lazily created singleton that holds a per-user first-run flag in the current user's registry
 * hive. The constructor reads the Installed value once; assigning Installed writes it back only
 * when it changes. Registry errors in both directions are logged and swallowed, so a missing or
 * unreadable key leaves the flag false.
 */
using System;
using log4net;
using Microsoft.Win32;

namespace ZusiMelder.Miscellaneous
{
	class RegSettings
	{
		#region Class fields

		private static readonly ILog _log = LogManager.GetLogger(typeof(RegSettings));
		private static RegSettings _instance = null;
		private static readonly string _regKey = @"Software\Example Vendor\ZusiMeter";

		#endregion

		#region Instance fields

		private bool _installed;

		#endregion

		#region Constructor & Destructor

		private RegSettings()
		{
			try
			{
				using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
				{
					using (var key = baseKey.OpenSubKey(_regKey))
					{
						if (key != null)
						{
							// Only an int (a DWORD) counts: 1 gives true and 0 gives false. A
							// value of any other type, or no value at all, reads as false.
							_installed = (key.GetValue(@"Installed") is int v) ? v != 0 : false;
						}
					}
				}
			}
			catch (Exception exp)
			{
				_log.Fatal(exp.ToString());
			}
		}

		#endregion

		#region Methods

		private void Save(string name, object value, RegistryValueKind valueKind)
		{
			try
			{
				using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
				{
					// CreateSubKey opens the key writable and creates it first if it does not
					// exist.
					using (var key = baseKey.CreateSubKey(_regKey, true))
					{
						key?.SetValue(name, value, valueKind);
					}
				}
			}
			catch (Exception exp)
			{
				_log.Fatal(exp.ToString());
			}
		}

		#endregion 

		#region Properties

		public bool Installed
		{
			get { return _installed; }
			set { SetInstalled(value); }
		}

		public static RegSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RegSettings();
				}

				return _instance;
			}
		}

		#endregion

		private void SetInstalled(bool newValue)
		{
			// The registry is written only on a real change, so assigning the current value does
			// nothing.
			if (_installed != newValue)
			{
				_installed = newValue;
				Save(@"Installed", newValue ? 1 : 0, RegistryValueKind.DWord);
			}
		}
	}
}
