using Solnetro.ControlsKit.TreeView;
using System.Windows;

namespace Solnetro.ControlsKit
{
    /// <summary>
    /// Handler for opening a recently used item; the arguments describe which item.
    /// </summary>
    public delegate void OpenMRUEventHandler(object sender, OpenMRUEventArgs e);
}

namespace Solnetro.ControlsKit.TreeView
{
    /// <summary>
    /// Event to be raised when a tree item is edited and the edit is cancelled.
    /// </summary>
    public delegate void EditCancelledEventHandler(DependencyObject d, EditCancelledEventArgs e);

    /// <summary>
    /// Event to be raised when a tree item is edited and the edit is completed.
    /// </summary>
    public delegate void EditCompletedEventHandler(DependencyObject d, EditCompletedEventArgs e);
}
