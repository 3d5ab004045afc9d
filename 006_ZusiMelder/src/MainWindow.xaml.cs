/*
 * Main window that shows the simulator's current aspect and offers tray commands to toggle
 * autostart and to quit. If the registry has no Installed flag yet, it registers autostart and
 * starts the main assembly again unless a process named ZusiMelder is found, then sets the flag.
 * It then creates a ZusiMonitor, whose StatusChanged events arrive on a worker thread and are
 * marshalled through the dispatcher into the read-only Aspect property. Closing the window shuts
 * the monitor down and disposes it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

using log4net;
using H.NotifyIcon;
using BrileLia;
using BrileLia.Utilities;

using ZusiMelder.Monitor;
using ZusiMelder.Converter;
using ZusiMelder.Miscellaneous;

namespace ZusiMelder
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window, INotifyPropertyChanged
	{
		#region Class fields

		private static readonly ILog _log = LogManager.GetLogger(typeof(MainWindow));
		/// <summary>
		/// Registered read-only, so bindings can read Aspect but only code holding this key can set
		/// it. The default is VR0.
		/// </summary>
		private static readonly DependencyPropertyKey _aspectKey = DependencyProperty.RegisterReadOnly("Aspect", typeof(Aspect), typeof(MainWindow), new PropertyMetadata(Aspect.VR0));

		public static readonly DependencyProperty AspectProperty = _aspectKey.DependencyProperty;
		public static readonly RoutedUICommand ToggleAutoStartCommand = new RoutedUICommand(@"Zusi•Melder automatisch starten", "ToggleAutoStartCommand", typeof(MainWindow));
		public static readonly RoutedUICommand QuitCommand = new RoutedUICommand(@"Beenden", "QuitCommand", typeof(MainWindow));

		#endregion

		#region Instance fields

		private ZusiMonitor _monitor;

		#endregion

		#region Constructor & Destructor

		//
		// Constructor
		//
		public MainWindow()
		{
			InitializeComponent();

			// The toggle flips the current registration; the property setter below decides whether
			// anything changes.
			CommandBindings.Add(new CommandBinding(ToggleAutoStartCommand, (s, e) => ZusiMelderAutostart = !ZusiMelderAutostart));
			CommandBindings.Add(new CommandBinding(QuitCommand, (s, e) => Close()));
			// The tray's menu opens in its own popup, outside the window's route, so it gets the same bindings.
			TaskbarIcon.ContextMenu.CommandBindings.AddRange(CommandBindings);
			Closing += MainWindow_Closing;

			if (!RegSettings.Instance.Installed)
			{
				WpfAssembly.SetAppAutoStart(@"ZusiMelder");

				if (!IsZusiMelderRunning())
				{
					try
					{
						Process.Start(WpfAssembly.GetMainAssembly().Location);
					}
					catch (Exception exp)
					{
						_log.Warn(exp.Message);
					}
				}

				// The flag is set even when starting the process failed, so this block runs only
				// until the flag is saved.
				RegSettings.Instance.Installed = true;
			}

			try
			{
				_monitor = new ZusiMonitor();
				_monitor.StatusChanged += Monitor_StatusChanged;
				// StartAsync returns without waiting for the detection loop, which logs its own
				// exceptions. Only failures from creating or subscribing to the monitor land in
				// this catch.
				_monitor.StartAsync();
				_log.Debug(@"Monitor is started");
			}
			catch (Exception exp)
			{
				_log.Error(exp.ToString());
			}
		}

		#endregion

		#region Methods

		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				// Shut down listener and dispose all ressources
				_monitor?.Shutdown();
				Disposable.Dispose(ref _monitor);
				_log.Debug(@"Monitor is finished");
			}
			catch (Exception exp)
			{
				_log.Error(exp.ToString());
			}
		}

		private void Monitor_StatusChanged(object sender, StatusChangedEventArgs e)
		{
			// Event comes from different thread. So invoke to fit it into the main thread
			Dispatcher.Invoke(() => Aspect = e.Aspect);
		}

		/// <summary>
		/// Process names carry no extension. The list covers every running process, this one
		/// included.
		/// </summary>
		private bool IsZusiMelderRunning()
		{
			var procs = Process.GetProcesses();

			foreach (var proc in procs)
			{
				// Compare is case insensitive
				if (string.Compare(proc.ProcessName, "ZusiMelder", true) == 0)
				{
					return true;
				}
			}

			return false;
		}

		private void OnZusiMelderAutostartChanged(bool value)
		{
			if (value)
			{
				WpfAssembly.SetAppAutoStart(@"ZusiMelder");
			}
			else
			{
				WpfAssembly.RemoveAppAutoStart(@"ZusiMelder");
			}
		}

		#endregion

		#region Properties

		public Aspect Aspect
		{
			get { return (Aspect)GetValue(AspectProperty); }
			private set { SetValue(_aspectKey, value); }
		}

		/// <summary>
		/// There is no backing field: the getter reads the autostart registration on each call. The
		/// setter registers or removes autostart and raises PropertyChanged only when the requested
		/// value differs from what is registered.
		/// </summary>
		public bool ZusiMelderAutostart
		{
			get { return WpfAssembly.GetAppAutoStart(@"ZusiMelder"); }
			private set
			{
				if(WpfAssembly.GetAppAutoStart(@"ZusiMelder") != value)
				{
					OnZusiMelderAutostartChanged(value);
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ZusiMelderAutostart)));
				}
			}
		}

		#endregion

		#region INotifyPropertyChanged Member

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

	}
}
