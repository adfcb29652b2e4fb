/*
 * Lets the user build a query from a list of part filter items, or type a free-form one, and
 * passes the resulting expression string to PartFilterManager.GetSearchResults. Picking an item
 * through ExecuteInsertListCommand makes it the current item and shows only the inputs that fit
 * its type: a match-mode combo and value box for strings, a comparison combo and value box for
 * integers, or a True/False combo for booleans. A search then branches on that item's type to
 * build the expression, unless free entry is on, in which case the free text is passed through
 * unchanged. The control is its own data context, so its XAML binds directly to these dependency
 * properties and commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using PartsBin.Configuration;
using PartsBin.ViewModel.Commands;
using PartsBin.Managers;
using PartsBin.Helpers;
using PartsBin.Views;

namespace PartsBin.UserControls
{
	public partial class FilterControl : UserControl
	{
		public static readonly DependencyProperty ComponentViewProperty = DependencyProperty.Register("ComponentView", typeof(DataView), typeof(FilterControl), new PropertyMetadata(null));
		public DataView ComponentView
		{
			get
			{
				return (DataView)GetValue(ComponentViewProperty);
			}
			set
			{
				SetValue(FilterControl.ComponentViewProperty, value);
			}
		}

		public static readonly DependencyProperty ToggleStateProperty = DependencyProperty.Register("ToggleState", typeof(Boolean), typeof(FilterControl), new PropertyMetadata(false));
		public bool ToggleState
		{
			get
			{
				return (bool)GetValue(FilterControl.ToggleStateProperty);
			}
			set
			{
				SetValue(FilterControl.ToggleStateProperty, value);
			}
		}

		public static readonly DependencyProperty QueryStringProperty = DependencyProperty.Register("QueryString", typeof(String), typeof(FilterControl));
		public string QueryString
		{
			get
			{
				return (string)GetValue(FilterControl.QueryStringProperty);
			}
			set
			{
				SetValue(FilterControl.QueryStringProperty, value);
			}
		}

		private List<PartFilterItem> _nameInsertList;
		public List<PartFilterItem> NameInsertList
		{
			get
			{
				return _nameInsertList;
			}
			set
			{
				_nameInsertList = value;
			}
		}

		/// <summary>
		/// Decides which inputs are visible and which search builder runs; it starts as the first
		/// list item and is replaced only by ExecuteInsertListCommand.
		/// </summary>
		private PartFilterItem CurrentPartFilterItem;

		public static readonly DependencyProperty IsFreeEntryVisibleProperty = DependencyProperty.Register("IsFreeEntryVisible", typeof(Boolean), typeof(FilterControl), new PropertyMetadata(false));
		public bool IsFreeEntryVisible
		{
			get
			{
				return (bool)GetValue(FilterControl.IsFreeEntryVisibleProperty);
			}
			set
			{
				SetValue(FilterControl.IsFreeEntryVisibleProperty, value);
			}
		}
		public RelayCommand CmdToolBarClick { get; set; }
		public RelayCommand CmdSearchClick { get; set; }
		public RelayCommand NameInsertListSelectionChangedCommand { get; set; }
		public RelayCommand KeyboardEntryCommand { get; set; }

		public FilterControl()
		{
			// In the designer the constructor stops before InitializeComponent, so no manager or
			// configuration calls run and every command stays null.
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			InitializeComponent();

			NameInsertList = PartFilterManager.GetPartFilterItemList();

			// The first entry is read directly, so the list from PartFilterManager must hold at
			// least one item or construction throws.
			QueryString = NameInsertList[0].Alias;
			CurrentPartFilterItem = NameInsertList[0];

			CmdToolBarClick = new RelayCommand(p => { ExecuteCommand(p); }, p => { return true; });
			CmdSearchClick = new RelayCommand(p => { ExecuteSearchCommand(p); }, p => { return true; });
			NameInsertListSelectionChangedCommand = new RelayCommand(p => { ExecuteInsertListCommand(p); }, p => { return true; });
			KeyboardEntryCommand = new RelayCommand(p => { ExecuteKeyboardEntryCommand(p); }, p => { return true; });

			// The saved FilterType setting preselects the string match mode by value.
			String strFilterSetting = ConfigMgr.Instance.settingProvider.GetSingleValue("FilterType", "value");
			FilterComboBox.SelectedValue = strFilterSetting;
			this.DataContext = this;
		}

		private void ExecuteKeyboardEntryCommand(object param)
		{
			ExecuteSearchCommand(param);
		}

		/// <summary>
		/// Actions are keyed by the parameter string, and an unknown or non-string parameter does
		/// nothing; the help window is given this control's window as owner and shown without
		/// blocking.
		/// </summary>
		public void ExecuteCommand(object param)
		{
			switch (param as String)
			{
				case "build":
					ToggleState = !ToggleState;
					break;
				case "clear":
					PartFilterManager.ResetFilter();
					QueryString = string.Empty;
					ValueTextBox.Text = string.Empty;
					break;
				case "free":
					IsFreeEntryVisible = !IsFreeEntryVisible;
					break;
				case "help":
					Window helpWindow = new FilterHelpWindow();
					Window mainWindow = Window.GetWindow(this);
					helpWindow.Owner = mainWindow;
					helpWindow.Show();
					break;
			}
		}

		/// <summary>
		/// param is the query text from the view, and each typed builder refuses to run when it is
		/// null or empty; free entry skips the current item entirely.
		/// </summary>
		public void ExecuteSearchCommand(object param)
		{
			if (IsFreeEntryVisible)
			{
				PartFilterManager.GetSearchResults(tbFree.Text);
				return;
			}

			if (CurrentPartFilterItem == null)
			{
				MessageHelper.Error("AdditionalData", "Query property");
				return;
			}

			if (CurrentPartFilterItem.ItemType == PartFilterItem.PartFilterItemType.pfit_string)
			{
				DoStringSearch(param);
			}
			
			if (CurrentPartFilterItem.ItemType == PartFilterItem.PartFilterItemType.pfit_int)
			{
				DoIntSearch(param);
			}

			if (CurrentPartFilterItem.ItemType == PartFilterItem.PartFilterItemType.pfit_bool)
			{
				DoBoolSearch(param);
			}
		}

		/// <summary>
		/// Every check runs before the result is tested, so the user sees each missing-input error
		/// at once rather than only the first.
		/// </summary>
		private void DoStringSearch(object param)
		{
			bool resume = true;
			if (param == null || param.ToString() == string.Empty)
			{
				MessageHelper.Error("AdditionalData", "Query");
				resume = false;
			}

			if (ValueTextBox == null || ValueTextBox.Text == string.Empty)
			{
				MessageHelper.Error("AdditionalData", "Value");
				resume = false;
			}

			if (resume)
			{
				String filterString = CurrentPartFilterItem.Name;
				// Single quotes are doubled to stay inside the quoted literal: for item Part, mode
				// Contains and value a'b the string becomes Part like '%a''b%'.
				String filterValue = ValueTextBox.Text.Replace("'", "''");
				// A match mode other than the three listed leaves filterString as the bare item
				// name.
				switch ((FilterComboBox.SelectedItem as ComboBoxItem).Content.ToString())
				{
					case "Contains":
						filterString = filterString + " like '%" + filterValue + "%'";
						break;
					case "Starts With":
						filterString = filterString + " like '" + filterValue + "%'";
						break;
					case "Ends With":
						filterString = filterString + " like '%" + filterValue + "'";
						break;
				}
				PartFilterManager.GetSearchResults(filterString);
			}
		}

		private void DoIntSearch(object param)
		{
			bool resume = true;
			if (param == null || param.ToString() == string.Empty)
			{
				MessageHelper.Error("AdditionalData", "Query");
				resume = false;
			}

			if (ValueTextBox == null || ValueTextBox.Text == string.Empty)
			{
				MessageHelper.Error("AdditionalData", "Value");
				resume = false;
			}

			// The parsed number is discarded; once the text parses, it is appended exactly as
			// typed.
			if (!Int32.TryParse(ValueTextBox.Text, out _))
			{
				MessageHelper.Error("AdditionalData", "Integer");
				resume = false;
			}

			if (resume)
			{
				String filterString = CurrentPartFilterItem.Name + " ";
				var selectedItem = IntComboBox.SelectedItem as ComboBoxItem;
				// The operator text comes straight from the selected IntComboBox item, so for item
				// Qty, operator >= and value 5 the string is "Qty  >=5" with two spaces after the
				// name.
				filterString = filterString + " " + selectedItem.Content + ValueTextBox.Text;
				PartFilterManager.GetSearchResults(filterString);
			}
		}

		private void DoBoolSearch(object param)
		{
			bool resume = true;
			if (param == null || param.ToString() == string.Empty)
			{
				MessageHelper.Error("AdditionalData", "Query");
				resume = false;
			}

			if (resume)
			{
				// The item name alone serves as the condition, and choosing False prefixes it, so
				// InStock becomes not InStock.
				String filterString = CurrentPartFilterItem.Name;
				if ((BoolComboBox.SelectedItem as ComboBoxItem).Content.ToString() == "False")
				{
					filterString = "not " + filterString;
				}

				PartFilterManager.GetSearchResults(filterString);
			}
		}

		public void ExecuteInsertListCommand(object param)
		{
			// A null selection is ignored and keeps the previous current item.
			if (param == null)
				return;

			CurrentPartFilterItem = param as PartFilterItem;
			QueryInputTextBox.Text = CurrentPartFilterItem.Alias;
			// The old value is cleared because it was entered for the previous item's type.
			ValueTextBox.Text = string.Empty;

			if (CurrentPartFilterItem.ItemType == PartFilterItem.PartFilterItemType.pfit_string)
			{
				FilterComboBox.Visibility = Visibility.Visible;
				ValueTextBox.Visibility = Visibility.Visible;
				IntComboBox.Visibility = Visibility.Collapsed;
				BoolComboBox.Visibility = Visibility.Collapsed;
			}
			else if (CurrentPartFilterItem.ItemType == PartFilterItem.PartFilterItemType.pfit_int)
			{
				FilterComboBox.Visibility = Visibility.Collapsed;
				BoolComboBox.Visibility = Visibility.Collapsed;
				ValueTextBox.Visibility = Visibility.Visible;
				IntComboBox.Visibility = Visibility.Visible;
			}
			else if (CurrentPartFilterItem.ItemType == PartFilterItem.PartFilterItemType.pfit_bool)
			{
				BoolComboBox.Visibility = Visibility.Visible;
				FilterComboBox.Visibility = Visibility.Collapsed;
				ValueTextBox.Visibility = Visibility.Collapsed;
				IntComboBox.Visibility = Visibility.Collapsed;
			}

			// Resets the build toggle that the "build" action flips, once an item has been picked.
			ToggleState = false;
		}
	}
}
