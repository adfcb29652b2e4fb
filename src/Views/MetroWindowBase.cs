/*
 * Base class for the app's windows. Creating one calls App.CreateNewPool. Closing one calls
 * App.ClearViewPool after the base closing logic. Any maximize is undone by resetting the state to
 * Normal.
 */
using System;
using System.ComponentModel;
using System.Windows;
using MahApps.Metro.Controls;
using PartsBin.ViewModel;

namespace PartsBin.Views
{
	public class MetroWindowBase : MetroWindow
	{
		public MetroWindowBase()
        {
			App.CreateNewPool();
        }

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			App.ClearViewPool();
		}
		protected override void OnStateChanged(EventArgs e)
		{
			if (WindowState == WindowState.Maximized) WindowState = WindowState.Normal;
			base.OnStateChanged(e);
		}

	}
}
