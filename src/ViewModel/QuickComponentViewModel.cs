/*
 * Backs the dialog that creates a new part. Bound properties hold the name, package, description,
 * counts and alert flag. A single relay command handles both buttons, keyed by the string
 * parameter "accept" or "cancel". A non-empty name lets the part be inserted through
 * MasterRepository._Part.AddNew. The returned id is kept in ComponentId, and DialogResult is set
 * to true before the window closes, so the opener can read the new id after the dialog returns
 * true.
 */
using MahApps.Metro.Controls;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using System;
using System.Windows;

namespace PartsBin.ViewModel
{
    public class QuickComponentViewModel : ViewModelBase
    {
        /// <summary>
        /// Nullable so a three-state check box can bind to it; it starts unchecked and is passed to
        /// AddNew unchanged, null included.
        /// </summary>
        private bool? _alertChecked = false;
        private bool _isFocused;
        private int _currentCount;
        private int _alertCount;
        private string _package;
        private string _description;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - New Component"; } }

        public string ComponentName { get; set; }

        public long ComponentId { get; set; }

        public MetroWindow ParentWindow { get; set; }

        public bool IsFocused
        {
            get { return _isFocused; }
            set { SetProperty(ref _isFocused, value); }
        }

        public int CurrentCount
        {
            get { return _currentCount; }
            set { SetProperty(ref _currentCount, value); }
        }

        public int AlertCount
        {
            get { return _alertCount; }
            set { SetProperty(ref _alertCount, value); }
        }

        public bool? AlertChecked
        {
            get { return _alertChecked; }
            set { SetProperty(ref _alertChecked, value); }
        }

        public string Package
        {
            get { return _package; }
            set { SetProperty(ref _package, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public RelayCommand ButtonClickCommand { get; set; }

        public QuickComponentViewModel(MetroWindow win)
        {
            ParentWindow = win;
            // The can-execute delegate always returns true, so the buttons are never disabled and
            // an empty name is only caught when a button is pressed.
            ButtonClickCommand = new RelayCommand(p => { ExecuteButtonClickCommand(p); }, p => { return true; });
            IsFocused = true;
        }

        public void ExecuteButtonClickCommand(object parameter)
        {
            // Validation runs once, before the switch, and both branches depend on it: accept
            // refuses to save without a name, and cancel only offers to save when there is one.
            bool result = ValidateName();
            // A parameter that is null or not a string matches no case, so the command then does
            // nothing.
            switch (parameter as string)
            {
                case "accept":
                    if (result)
                    {
                        // AddNew's return value becomes ComponentId, which callers read once
                        // DialogResult is true.
                        ComponentId = MasterRepository._Part.AddNew(ComponentName, Package, Description, CurrentCount, AlertCount, AlertChecked);
                        ParentWindow.DialogResult = true;
                        ParentWindow.Close();
                    }
                    else
                    {
                        // The window stays open after this message so the name can still be
                        // entered.
                        MessageHelper.Information("AdditionalData", new string[] { "Name" });
                    }
                    break;
                case "cancel":
                    if (result)
                    {
                        // Only a Yes answer saves; any other answer closes with DialogResult false
                        // and nothing written.
                        if (MessageHelper.GetFeedback("SaveBeforeExit") == System.Windows.Forms.DialogResult.Yes)
                        {
                            ParentWindow.DialogResult = true;
                            ComponentId = MasterRepository._Part.AddNew(ComponentName, Package, Description, CurrentCount, AlertCount, AlertChecked);
                        }
                        else
                        {
                            ParentWindow.DialogResult = false;
                        }
                        ParentWindow.Close();
                    }
                    else
                    {
                        // With no name there is nothing worth saving, so cancel closes at once
                        // without asking.
                        ParentWindow.DialogResult = false;
                        ParentWindow.Close();
                    }
                    break;
            }
        }

        private bool ValidateName()
        {
            // A name of only spaces is not empty, so it passes this check.
            if (ComponentName == null || ComponentName == string.Empty)
            {
                return false;
            }
            return true;
        }
    }
}
