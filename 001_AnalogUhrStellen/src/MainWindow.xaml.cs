/*
 * Hosts the repair window, whose DataContext is an ObjectDataProvider yielding the root
 * FilesViewModel shown in the tvItems tree. The ExtendedCheck property is mirrored into the static
 * Zeigerinstrument.ExtendedCheck flag, and each change refreshes the provider so the tree is
 * rebuilt under the new check mode. On load it binds four routed commands. If the tree is empty it
 * offers a rescan without extended checking, or closes the window. Each command handler acts on
 * the selected tree node, which for most commands must wrap a Zeigerinstrument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AnalogUhrStellen.ViewModel;

namespace AnalogUhrStellen
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    public static readonly DependencyProperty ExtendedCheckProperty = DependencyProperty.Register("ExtendedCheck", typeof(bool), typeof(MainWindow), new PropertyMetadata(false, OnExtendedCheckChanged));
    public static readonly RoutedUICommand SaveCommand = new RoutedUICommand("Speichern", "SaveCommand", typeof(MainWindow));
    public static readonly RoutedUICommand SaveAllCommand = new RoutedUICommand("Alle speichern", "SaveAllCommand", typeof(MainWindow));
    public static readonly RoutedUICommand CorrectionPreviewCommand = new RoutedUICommand("Vorschau", "CorrectionPreviewCommand", typeof(MainWindow));
    public static readonly RoutedUICommand CorrectionExecuteCommand = new RoutedUICommand("Reparieren", "CorrectionExecuteCommand", typeof(MainWindow));

    public bool ExtendedCheck
    {
      get { return (bool)GetValue(ExtendedCheckProperty); }
      set { SetValue(ExtendedCheckProperty, value); }
    }

    public MainWindow()
    {
      // The change callback fires only when the value differs from the default, so the initial
      // value is copied here by hand.
      ZusiKlassenLib.Cab.Zeigerinstrument.ExtendedCheck = this.ExtendedCheck;
      InitializeComponent();
      this.Loaded += MainWindow_Loaded;
    }

    private void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
      this.CommandBindings.Add(new CommandBinding(MainWindow.SaveCommand, new ExecutedRoutedEventHandler(OnSave), new CanExecuteRoutedEventHandler(OnCanSave)));
      this.CommandBindings.Add(new CommandBinding(MainWindow.SaveAllCommand, new ExecutedRoutedEventHandler(OnSaveAll), new CanExecuteRoutedEventHandler(OnCanSaveAll)));

      this.CommandBindings.Add(new CommandBinding(MainWindow.CorrectionExecuteCommand, new ExecutedRoutedEventHandler(OnCorrectionExecute), new CanExecuteRoutedEventHandler(OnCanCorrectionAny)));
      this.CommandBindings.Add(new CommandBinding(MainWindow.CorrectionPreviewCommand, new ExecutedRoutedEventHandler(OnCorrectionPreview), new CanExecuteRoutedEventHandler(OnCanCorrectionAny)));

      // Assumes the DataContext is an ObjectDataProvider whose Data is the root FilesViewModel.
      var viewModel = (this.DataContext as ObjectDataProvider).Data as FilesViewModel;
      int result = 0;
      // result 0 means check again, 1 means items were found, 2 means close. For example, if
      // nothing is found in extended mode and the user answers Yes, the flag is cleared, the
      // provider is refreshed and the loop checks the new tree. If it is still empty, a plain OK
      // notice follows and the window closes.
      while (result == 0)
      {
        if (viewModel.Children.Count == 0)
        {
          if (this.ExtendedCheck)
          {
            switch (MessageBox.Show("Es wurden keine zu reparierenden Analoguhren gefunden. Beim Durchsuchen war der erweiterte Prüfmodus eingeschaltet.\r\n\r\nSoll der erweiterte Prüfmodus ausgeschaltet und noch einmal gesucht werden?", "Suche abgeschlossen", MessageBoxButton.YesNo))
            {
              case MessageBoxResult.Yes:
                this.ExtendedCheck = false;
                (this.DataContext as ObjectDataProvider).Refresh();
                // Refresh replaces Data with a new root, so the old reference would still show an
                // empty tree.
                viewModel = (this.DataContext as ObjectDataProvider).Data as FilesViewModel;
                break;
              case MessageBoxResult.No:
                result = 2;
                break;
            }
          }
          else
          {
            MessageBox.Show("Es wurden keine zu reparierenden Analoguhren gefunden.", "Suche abgeschlossen", MessageBoxButton.OK);
            result = 2;
          }
        }
        else
          result = 1;
      }
      if (result == 2)
        this.Close();
    }

    /// <summary>
    /// The static flag is set before the refresh, so the rescan in FilesViewModel.Create already
    /// runs with the new mode.
    /// </summary>
    private static void OnExtendedCheckChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      bool val = (bool)e.NewValue;
      ZusiKlassenLib.Cab.Zeigerinstrument.ExtendedCheck = val;
      (d as AnalogUhrStellen.MainWindow).OnExtendedCheckChanged(val);
    }

    private void OnExtendedCheckChanged(bool newValue)
    {
      (this.DataContext as ObjectDataProvider).Refresh();
    }

    /// <summary>
    /// Enabled only when the selected node wraps a gauge whose arc sequence is broken. File and
    /// root nodes, and no selection, disable both correction commands.
    /// </summary>
    private void OnCanCorrectionAny(object sender, CanExecuteRoutedEventArgs e)
    {
      var viewModel = tvItems.SelectedItem as AnalogUhrStellen.ViewModel.FilesViewModel;
      ZusiKlassenLib.Cab.Zeigerinstrument z = null;
      if (viewModel != null)
        z = viewModel.Object as ZusiKlassenLib.Cab.Zeigerinstrument;
      e.CanExecute = z != null ? z.IsAscendingArcSequenceBroken : false;
    }

    /// <summary>
    /// Enabled only for a gauge node whose instrument has unsaved changes.
    /// </summary>
    private void OnCanSave(object sender, CanExecuteRoutedEventArgs e)
    {
      var viewModel = tvItems.SelectedItem as AnalogUhrStellen.ViewModel.FilesViewModel;
      ZusiKlassenLib.Cab.Zeigerinstrument z = null;
      if (viewModel != null)
        z = viewModel.Object as ZusiKlassenLib.Cab.Zeigerinstrument;
      e.CanExecute = z != null ? z.IsDirty : false;
    }

    /// <summary>
    /// Reads the root node's dirty flag.
    /// </summary>
    private void OnCanSaveAll(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = ((this.DataContext as ObjectDataProvider).Data as FilesViewModel).IsDirty;
    }

    /// <summary>
    /// Hides the preview column and applies the repair for real. CheckDirty then copies the
    /// instrument's dirty state onto the node, so the Save commands can become enabled.
    /// </summary>
    private void OnCorrectionExecute(object sender, ExecutedRoutedEventArgs e)
    {
      this.previewCol.Width = 0;
      var viewModel = tvItems.SelectedItem as AnalogUhrStellen.ViewModel.FilesViewModel;
      (viewModel.Object as ZusiKlassenLib.Cab.Zeigerinstrument).RepairArcSequence(false);
      viewModel.CheckDirty();
    }

    /// <summary>
    /// Shows the 80-pixel preview column and runs the repair in preview mode. The node's dirty
    /// state is not updated here.
    /// </summary>
    private void OnCorrectionPreview(object sender, ExecutedRoutedEventArgs e)
    {
      this.previewCol.Width = 80;
      var viewModel = tvItems.SelectedItem as AnalogUhrStellen.ViewModel.FilesViewModel;
      (viewModel.Object as ZusiKlassenLib.Cab.Zeigerinstrument).RepairArcSequence(true);
    }

    /// <summary>
    /// Saves the whole cab file that contains the selected gauge.
    /// </summary>
    private void OnSave(object sender, ExecutedRoutedEventArgs e)
    {
      var viewModel = tvItems.SelectedItem as AnalogUhrStellen.ViewModel.FilesViewModel;
      viewModel.SaveObject();
    }

    /// <summary>
    /// Walks the tree from the root, so every gauge node saves its file.
    /// </summary>
    private void OnSaveAll(object sender, ExecutedRoutedEventArgs e)
    {
      var viewModels = (this.DataContext as ObjectDataProvider).Data as FilesViewModel;
      viewModels.SaveAll();
    }
  }
}
