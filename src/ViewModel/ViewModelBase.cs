/*
 * Gives view models change notification through PropertyChanged, a window title built from the
 * configured version, and the running application's dispatcher. SetProperty assigns a backing
 * field and raises the event only when the value really changes.
 */
using PartsBin.Configuration;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Base of the view models: change notification, the window title and the application's
    /// dispatcher.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Dispatcher Dispatcher { get { return Application.Current.Dispatcher; } }

        public virtual string Version { get { return "PartsBin " + ConfigMgr.Instance.Version; } }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = "")
        {
            // Uses the type's default equality, so assigning an equal value returns false and
            // raises no event; for reference types without an Equals override this compares
            // identity.
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
