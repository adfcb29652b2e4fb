/*
 * Handles the part-info toolbar for a PartInfoTabControlViewModel. "edit" shows the edit fields,
 * "cancel" rejects pending part changes in ComponentManager and hides them, and "ok" checks the
 * tags and saves. A successful save copies the stored tags back to the view model and publishes a
 * PartNewEvent with the part's id and name through the application event aggregator.
 */
using PartsBin.Events;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using System;
using System.Windows.Input;

namespace PartsBin.UserControls.ViewModel.Commands.PartInfoTabVM
{
    public class PartInfoTabToolbarClickCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public PartInfoTabControlViewModel VM { get; set; }

        public PartInfoTabToolbarClickCommand(PartInfoTabControlViewModel vm)
        {
            VM = vm;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            switch (parameter as string)
            {
                case "edit":
                    VM.IsEditVisible = true;
                    break;

                case "ok":
                    SavePart();
                    break;

                case "cancel":
                    ComponentManager.RejectPartChange();
                    VM.IsEditVisible = false;
                   
                    break;
            }
        }

        /// <summary>
        /// Splits Tags on commas and rejects the text if any piece exceeds 20 characters. Spaces
        /// count, so "resistor, smd" gives "resistor" and " smd", both valid.
        /// </summary>
        public bool CheckTagValidity()
        {
            string[] tags = VM.Tags.Split(',');

            foreach (var t in tags)
            {
                if (t.Length > 20)
                    return false;
            }

            return true;
        }

        private void SavePart()
        {
            if (CheckTagValidity())
            { 
                // When SavePart returns false the edit fields stay open and no event is sent.
                if (ComponentManager.SavePart(VM.Tags))
                {
                    VM.Tags = ComponentManager.Tags;
                    VM.IsEditVisible = false;
                    SendMessage(ComponentManager.CurrentComponentId, ComponentManager.CurrentPart["Name"].ToString());
                }
            }
            else
            {
                PartsBin.Helpers.MessageHelper.Error("ValueError", "20 characters or less");
            }
        }

        public void SendMessage(string id, string name)
        {
            PartNewMessage message = new PartNewMessage(id, name);
            App.g_eventAggregator.GetEvent<PartNewEvent>().Publish(message);
        }
    }
}
