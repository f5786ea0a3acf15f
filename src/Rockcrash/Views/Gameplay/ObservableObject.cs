/*
 * Base class for INotifyPropertyChanged. When RaisePropertyChanged is called from a property
 * setter without arguments, CallerMemberName supplies that property's name.
 */
namespace PelroNia.Rockcrash.Views.Gameplay
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class ObservableObject
        : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
