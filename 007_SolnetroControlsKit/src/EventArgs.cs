using System;

namespace Solnetro.ControlsKit
{
    /// <summary>
    /// Names the recently used item to open, by its text as the list hands it on.
    /// </summary>
    public class OpenMRUEventArgs : EventArgs
    {
        public OpenMRUEventArgs(string item)
        {
            Item = item;
        }

        public string Item { get; }
    }
}

namespace Solnetro.ControlsKit.TreeView
{
    /// <summary>
    /// Arguments of a cancelled tree item edit.
    /// </summary>
    public class EditCancelledEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Arguments of a completed tree item edit.
    /// </summary>
    public class EditCompletedEventArgs : EventArgs
    {
    }
}
