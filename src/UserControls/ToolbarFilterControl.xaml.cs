/*
 * Provides a toolbar text box that filters a bound DataView as the user types: each text change
 * sets QueryDataView.RowFilter to a like match of the typed text on the column named by
 * QueryElement. The query box background turns grey when the filter is accepted and red-tinted
 * when setting it throws, which signals an invalid expression. The clear button empties the text,
 * removes the row filter and resets PartFilterManager's filter. DataContext is the control itself,
 * so its XAML binds to these properties and to the command.
 */
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.ViewModel.Commands;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PartsBin.UserControls
{
	public partial class ToolbarFilterControl : UserControl
	{
		#region Properties
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(Boolean), typeof(ToolbarFilterControl), new PropertyMetadata(true));
		public bool IsEnabled
		{
			get
			{
				return (bool)GetValue(ToolbarFilterControl.IsEnabledProperty);
			}
			set
			{
				SetValue(ToolbarFilterControl.IsEnabledProperty, value);
			}
		}

		public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register("FilterText", typeof(String), typeof(ToolbarFilterControl), new PropertyMetadata(String.Empty));
		public string FilterText
		{
			get
			{
				return (string)GetValue(ToolbarFilterControl.FilterTextProperty);
			}
			set
			{
				SetValue(ToolbarFilterControl.FilterTextProperty, value);
			}
		}

		public static readonly DependencyProperty QueryBoxBackgroundBrushProperty = DependencyProperty.Register("QueryBoxBackgroundBrush", typeof(Brush), typeof(ToolbarFilterControl));
		public Brush QueryBoxBackgroundBrush
		{
			get
			{
				return (Brush)GetValue(ToolbarFilterControl.QueryBoxBackgroundBrushProperty);
			}
			set
			{
				SetValue(ToolbarFilterControl.QueryBoxBackgroundBrushProperty, value);
			}
		}

		public static readonly DependencyProperty QueryDataViewProperty = DependencyProperty.Register("QueryDataView", typeof(DataView), typeof(ToolbarFilterControl));
		public DataView QueryDataView
		{
			get
			{
				return (DataView)GetValue(ToolbarFilterControl.QueryDataViewProperty);
			}
			set
			{
				SetValue(ToolbarFilterControl.QueryDataViewProperty, value);
			}
		}

		public static readonly DependencyProperty QueryElementProperty = DependencyProperty.Register("QueryElement", typeof(String), typeof(ToolbarFilterControl));
		public string QueryElement
		{
			get
			{
				return (string)GetValue(ToolbarFilterControl.QueryElementProperty);
			}
			set
			{
				SetValue(ToolbarFilterControl.QueryElementProperty, value);
			}
		}

		public static readonly DependencyProperty ShowClearProperty = DependencyProperty.Register("ShowClear", typeof(Boolean), typeof(ToolbarFilterControl), new PropertyMetadata(true));
		public bool ShowClear
		{
			get
			{
				return (bool)GetValue(ToolbarFilterControl.ShowClearProperty);
			}
			set
			{
				SetValue(ToolbarFilterControl.ShowClearProperty, value);
			}
		}
		#endregion Properties

		public RelayCommand ToolbarFilterTextChangedCommand { get; set; }
		public ToolbarFilterControl()
		{
			InitializeComponent();
			DataContext = this;
			this.ToolbarFilterTextChangedCommand = new RelayCommand(p => { ExecuteTextChangeCommand(p); }, p => { return true; });
		}

		private void ExecuteTextChangeCommand(object param)
		{
			// Text is trimmed and single quotes are doubled so they stay inside the literal; with
			// QueryElement Name and input " a'b " the filter becomes Name like '%a''b%'.
			String strEntry = param.ToString().Trim().Replace("'", "''");
			try
			{
				// DataView parses the expression when RowFilter is set, so a bad column name or
				// syntax throws here and is handled below.
				QueryDataView.RowFilter = QueryElement + " like '%" + strEntry + "%'";
				QueryBoxBackgroundBrush = new SolidColorBrush(Color.FromArgb(80, 128, 128, 128));
			}
			catch (NullReferenceException)
			{
				// A NullReferenceException here means no QueryDataView is bound; the error is
				// reported and the brush is left unchanged.
				MessageHelper.Error("NullReference", "QueryDataView");
			}
			catch
			{
				// Any other failure, such as an unparsable expression, paints the box with a
				// semi-transparent red-tinted brush.
				QueryBoxBackgroundBrush = new SolidColorBrush(Color.FromArgb(80, 255, 128, 128));
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Focusing and selecting all on load means the first keystrokes replace any existing
			// text.
			tb.Focus();
			tb.SelectAll();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			FilterText = String.Empty;
			// The null check lets the clear button still reset the manager's filter when no view
			// is bound.
			if (QueryDataView != null)
				QueryDataView.RowFilter = null;
			PartFilterManager.ResetFilter();
		}
	}
}
