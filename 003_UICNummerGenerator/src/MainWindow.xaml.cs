/*
 * Code-behind of the main window: it wires two routed commands to the shared DataManager and
 * accepts vehicle files dropped onto a grid. Only the first dropped path is passed on for
 * evaluation, and the parsing result comes back later through DataManager's properties.
 */
using System.Windows;
using System.Windows.Input;
using UICNummerGenerator.Data;
using ZusiKlassenLib.Vehicle;

namespace UICNummerGenerator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public static RoutedUICommand CopyClipboardCommand = new RoutedUICommand("_", "CopyClipboardCommand", typeof(MainWindow));
        public static RoutedUICommand RandomOrdinalNumberCommand = new RoutedUICommand("Zufallswert", "RandomOrdinalNumberCommand", typeof(MainWindow));

        public MainWindow()
        {
            InitializeComponent();

            // Both commands act on the singleton, so they use the number built from the most
            // recently evaluated file and selected variant.
            CommandBindings.Add(new CommandBinding(CopyClipboardCommand, (s, e) => DataManager.Instance.CopyUICNumber2Clipboard()));
            CommandBindings.Add(new CommandBinding(RandomOrdinalNumberCommand, (s, e) => DataManager.Instance.SetRandomOrdinalNumber()));
        }

        private void DropTargetGrid_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFilePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (droppedFilePaths != null && droppedFilePaths.Length > 0)
                {
                    // A file drop with at least one path keeps the default effect, so the drop is
                    // allowed.
                    return;
                }
            }
            // Any other data shows the no-drop cursor.
            e.Effects = DragDropEffects.None;
        }

        private void DropTargetGrid_DragLeave(object sender, DragEventArgs e)
        {
        }

        private void DropTargetGrid_DragOver(object sender, DragEventArgs e)
        {
        }

        private void DropTargetGrid_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (files != null && files.Length > 0)
                {
                    // Any further paths in a multi-file drop are ignored. The evaluation itself
                    // runs in the background, so this call returns quickly.
                    Dispatcher.Invoke(() => UICNummerGenerator.Data.DataManager.Instance.EvaluateFile(files[0]));
                }
            }
        }
    }
}
