/*
 * Gives view-model classes a PropertyChanged event and a helper for subclasses that raises it with
 * a property name; nothing is raised when no handler is attached.
 */
using System.ComponentModel;

namespace SetUp.ViewModel
{
    public class BaseItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
