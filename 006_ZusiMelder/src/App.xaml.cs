/*
 * Sets up log4net so that its LogPath property points at the user's local application data folder.
 * It also catches any exception left unhandled on the UI dispatcher: the exception is logged as
 * fatal, its message is shown in a message box, it is marked handled and the main window is
 * closed.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using log4net;
using log4net.Config;
using Xceed.Wpf.Toolkit;

namespace ZusiMelder
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
        #region Fields

        private static readonly ILog _log = LogManager.GetLogger(typeof(App));
        #endregion

        #region Constructor & Destructor

        public App()
        {
            DispatcherUnhandledException += App_DispatcherUnhandledException;

            // The property is set before Configure is called, so a configuration that refers to
            // LogPath can resolve it.
            GlobalContext.Properties[@"LogPath"] = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            XmlConfigurator.Configure();
        }

        #endregion

        #region Methods

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            _log.Fatal(e.Exception.ToString());
            Xceed.Wpf.Toolkit.MessageBox.Show(e.Exception.Message, @"Zusi•Melder - Der Fehler lässt sich nicht gerade biegen", MessageBoxButton.OK);
            // Marking the exception handled keeps WPF from ending the process. MainWindow may
            // still be null if the failure came before it was assigned.
            e.Handled = true;
            MainWindow?.Close();
        }

        #endregion
    }
}
