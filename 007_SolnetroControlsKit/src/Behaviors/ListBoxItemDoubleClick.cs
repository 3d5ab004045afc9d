namespace Solnetro.ControlsKit.Behaviors;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/// <summary>
/// Represents a class that provides a double click behavior for a ListBoxItem control
/// </summary>
/// <remarks>
/// This class sets a Command property on the ListBoxItem that is attached via XAML
/// </remarks>
public class ListBoxItemDoubleClick
{
    /// <summary>
    /// Declaration for the Command attached property
    /// </summary>
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.RegisterAttached("Command", typeof(ICommand),
                                            typeof(ListBoxItemDoubleClick),
                                            new UIPropertyMetadata(CommandChanged));

    /// <summary>
    /// Retrieves the value of the Command attached property from a specified DependencyObject
    /// </summary>
    /// <param name="target">The DependencyObject from which the property value is read</param>
    /// <returns>The Command property value for the DependencyObject</returns>
    public static ICommand GetCommand(DependencyObject target)
    {
        // Throws if target is null; returns null when no command has been set on it.
        return (ICommand)target.GetValue(CommandProperty);
    }

    /// <summary>
    /// Sets the attached Command property to a specified DependencyObject
    /// </summary>
    /// <param name="target">The DependencyObject to which the Command property value is written</param>
    /// <param name="value">The property value to set</param>
    /// <returns>No return value</returns>
    public static void SetCommand(DependencyObject target, ICommand value)
    {
        // Setting null removes the double-click handler, so clearing the binding is the way to
        // detach.
        target.SetValue(CommandProperty, value);
    }

    /// <summary>
    /// Called when the value of the Command attached property is changed
    /// </summary>
    /// <param name="d">The DependencyObject on which the property has been changed</param>
    /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this 
    ///                 property</param>
    /// <returns>No return value</returns>
    private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // make sure the DependencyObject is a Control
        if (d is Control)
        {
            // The handler is attached only on a null-to-command change and detached only on
            // command-to-null, so replacing one command with another keeps the single existing
            // subscription and never subscribes twice.
            if ((e.NewValue != null) && (e.OldValue == null))
            {
                // add an event handler for the double-click event
                (d as Control).MouseDoubleClick +=
                    new MouseButtonEventHandler(Control_MouseDoubleClick);
            }
            else if ((e.NewValue == null) && (e.OldValue != null))
            {
                // remove the event handler for the double-click event
                (d as Control).MouseDoubleClick -=
                    new MouseButtonEventHandler(Control_MouseDoubleClick);
            }
        }
    }

    /// <summary>
    /// Performs the logic whenever the ListBoxItem is double-clicked
    /// </summary>
    /// <param name="sender">A reference to the object that triggered this event</param>
    /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this 
    ///                 property</param>
    /// <returns>No return value</returns>
    private static void Control_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // The property may be set on any Control, but only a ListBoxItem sender runs the command;
        // other controls keep the handler and ignore the click.
        ListBoxItem item = sender as ListBoxItem;
        // The parameter is the item's Content only when that content is a string; any other
        // content passes null to both CanExecute and Execute.
        if (item != null)
        {
            // get the command attached to the ListBoxItem
            ICommand command = GetCommand(item);
            // With no command attached nothing happens, and the double-click is not marked
            // handled, so it keeps routing to other listeners.
            if (command != null)
            {
                // get the associated command text
                string value = item.Content as string;
                // check that the command can execute - this can be omitted but can be done as promoted in the MSDN documentation
                // that it should be called before executing
                if (command.CanExecute(value))
                {
                    // execute the command
                    command.Execute(value);
                }
            }
        }
    }
}
