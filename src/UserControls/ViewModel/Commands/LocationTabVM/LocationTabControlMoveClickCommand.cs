/*
 * Command object holding a reference to a LocationTabControlViewModel; it can always run, yet
 * Execute does nothing. The view model's move button is wired to a RelayCommand of the same name
 * instead.
 */
using PartsBin.Managers;
using PartsBin.Repository;
using System.Windows.Input;

namespace PartsBin.UserControls.ViewModel.Commands.LocationTabVM
{
    public class LocationTabControlMoveClickCommand:ICommand
    {
        #region ICommand
        /// <summary>
        /// Handlers are accepted and dropped, so bound controls never requery CanExecute.
        /// </summary>
        public event System.EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }
        #endregion

        public LocationTabControlViewModel VM { get; set; }

        public LocationTabControlMoveClickCommand(LocationTabControlViewModel vm)
        {
            VM = vm;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
