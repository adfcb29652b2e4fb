/*
 * Adds an attached IsFocused property that lets bindings move keyboard focus: setting it to true
 * calls Focus on the element it is attached to.
 */
using System.Windows;

namespace PartsBin.Helpers
{
    public static class FocusHelper
    {
        #region Definitions

        /// <summary>
        /// The default is false. WPF raises the change callback only when the value changes, so
        /// setting true again while it is already true does not refocus.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusHelper), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));


        #endregion

        #region Methods

        public static bool GetIsFocused(DependencyObject ctrl)
        {
            return (bool)ctrl.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject ctrl, bool value)
        {
            ctrl.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (UIElement)d;

            if ((bool)e.NewValue)
            {
                ctrl.Focus(); // Don't care about false values.
            }
        }

        #endregion
    }
}
