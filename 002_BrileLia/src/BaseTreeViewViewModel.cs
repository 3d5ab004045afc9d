using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BrileLia
{
    /// <summary>
    /// Base of a tree view node that wraps an object. A node that loads its children lazily holds a
    /// dummy child until it is first expanded.
    /// </summary>
    /// <typeparam name="TSelf">The derived node class</typeparam>
    /// <typeparam name="TObject">The wrapped object</typeparam>
    public abstract class BaseTreeViewViewModel<TSelf, TObject> : INotifyPropertyChanged
        where TSelf : BaseTreeViewViewModel<TSelf, TObject>, new()
    {
        private static readonly TSelf DummyChild = new TSelf();

        protected TSelf _parent;
        protected ObservableCollection<TSelf> _children = new ObservableCollection<TSelf>();
        protected string _displayName;
        protected TObject _object;

        private bool _isExpanded;
        private bool _isBold;
        private bool _isDirty;

        protected BaseTreeViewViewModel(TSelf parent, bool isExpanded, bool lazyLoadChildren)
        {
            _parent = parent;
            _isExpanded = isExpanded;
            if (lazyLoadChildren)
                _children.Add(DummyChild);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<TSelf> Children => _children;

        public TObject Object => _object;

        public string DisplayName => _displayName;

        public bool IsBold
        {
            get { return _isBold; }
            set { _isBold = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Expanding a node expands its parents too, and loads lazy children
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                OnPropertyChanged();
                if (_isExpanded && _parent != null)
                    _parent.IsExpanded = true;
                if (_isExpanded && _children.Count == 1 && _children[0] == DummyChild)
                {
                    _children.Remove(DummyChild);
                    LoadChildren();
                }
            }
        }

        /// <summary>
        /// True when this node or a node below it is dirty
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty || _children.Any(c => c.IsDirty); }
            set { _isDirty = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Fills the children of a lazy node on its first expansion
        /// </summary>
        protected virtual void LoadChildren()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
