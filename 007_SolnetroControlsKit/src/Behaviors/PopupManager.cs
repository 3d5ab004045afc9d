namespace Solnetro.ControlsKit.Behaviors;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

/// <summary>
/// Static Class to help manage multiple popups seperatly.
/// </summary>
public static class PopupManager {
    /// <summary>
    /// Holds strong references to every managed popup until its IsManaged is set back to false or
    /// it is unloaded.
    /// </summary>
    static readonly List<object> _managedObjects = new List<object> ();

    public static readonly DependencyProperty IsManagedProperty = DependencyProperty.RegisterAttached (
            "IsManaged",
            typeof(bool),
            typeof(PopupManager),
            new PropertyMetadata (false, OnIsManagedChanged));

    public static bool GetIsManaged (DependencyObject d) => (bool)d.GetValue (IsManagedProperty);

    public static void SetIsManaged (DependencyObject d, bool value) => d.SetValue (IsManagedProperty,
            value);

    /// <summary>
    /// Non-Popup objects are ignored, and the index check keeps each popup registered and
    /// subscribed at most once even if the property is set to true again.
    /// </summary>
    static void OnIsManagedChanged (object sender, DependencyPropertyChangedEventArgs e) {
        if (sender is not Popup) {
            return;
        }
        var popup = (Popup)sender;
        var isManaged = (bool)e.NewValue;
        var index = _managedObjects.IndexOf (sender);
        if (isManaged) {
            if (index == -1) {
                DependencyPropertyDescriptor.FromProperty (Popup.IsOpenProperty, typeof(Popup))
                                            .AddValueChanged (popup, OnIsOpenChanged);
                _managedObjects.Add (popup);
                popup.Unloaded += OnPopupUnloaded;
            }
        } else if ( index >= 0) {
            _managedObjects.Remove (sender);
            DependencyPropertyDescriptor.FromProperty (Popup.IsOpenProperty, typeof(Popup))
                                        .RemoveValueChanged (popup, OnIsOpenChanged);
            popup.Unloaded -= OnPopupUnloaded;
        }
    }

    /// <summary>
    /// A popup unloaded with its window is let go, so that it can be collected; if it is loaded
    /// again while still marked as managed, it is taken back.
    /// </summary>
    static void OnPopupUnloaded (object sender, RoutedEventArgs e) {
        OnIsManagedChanged (sender, new DependencyPropertyChangedEventArgs (IsManagedProperty, true, false));
        ((Popup)sender).Loaded += OnPopupLoaded;
    }

    static void OnPopupLoaded (object sender, RoutedEventArgs e) {
        ((Popup)sender).Loaded -= OnPopupLoaded;
        if (GetIsManaged ((Popup)sender))
            OnIsManagedChanged (sender, new DependencyPropertyChangedEventArgs (IsManagedProperty, false, true));
    }

    /// <summary>
    /// Opening one managed popup closes every other managed popup; closing one does nothing to the
    /// rest.
    /// </summary>
    static void OnIsOpenChanged (object sender, EventArgs e) {
        if (((Popup)sender).IsOpen)
            _managedObjects.ForEach (m => {
                // Compared by reference so the popup that just opened stays open.
                if (m != sender) ( (Popup)m).IsOpen = false;
            });
    }
}
