using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Effects;
using ZalriLor.Controls;

namespace ZalriLor.Controls
{
    /// <summary>
    /// Used to convert booelans that control visibility
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Both flags default to false: with neither set, false gives Collapsed and true gives
        /// Visible.
        /// </summary>
        private bool triggerValue;
        /// <summary>
        /// If TriggerValue is true, then IsHidden will determine whether to set Visibility to Hidden (True) or Collapsed (False) if the value is True
        /// 
        /// If TiggerValue is False, the same applies when the boolean is False
        /// 
        /// Thats how this BooleanToVisibilityConverter is used in the Logic Table
        /// </summary>
        public bool TriggerValue
        {
            get { return triggerValue; }
            set { triggerValue = value; }
        }

        /// <summary>
        /// If this value is true then will set visibility to Hidden instead of Collapsed when the boolean matches TriggerValue
        /// </summary>
        private bool isHidden;
        public bool IsHidden
        {
            get { return isHidden; }
            set { isHidden = value; }
        }

        private object GetVisibility(object value)
        {
            // Non-bool values, including null, return UnsetValue, so the binding uses its fallback
            // or default.
            if ((value is bool) == false) return DependencyProperty.UnsetValue;
            bool val = (bool)value;

            // Determine Visibility from booleans using table below:
            //  BOOL TRIG HIDDEN OUTPUT
            //  T    T    T      Hidden
            //  T    T    F      Collapsed
            //  T    F    T      Visible
            //  T    F    F      Visible
            //  F    T    T      Visible
            //  F    T    F      Visible
            //  F    F    T      Hidden
            //  F    F    F      Collapsed
            if ((val == true && TriggerValue == true && IsHidden == true) || (val == false && TriggerValue == false && IsHidden == true))
                return Visibility.Hidden;
            // Only a value equal to TriggerValue hides the element. IsHidden chooses Hidden, which
            // keeps the layout space, over Collapsed, which frees it.
            if ((val == true && TriggerValue == true && IsHidden == false) || (val == false && TriggerValue == false && IsHidden == false))
                return Visibility.Collapsed;
            else
                return Visibility.Visible;
        }

        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return GetVisibility(value);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only; a two-way binding through this converter throws on write-back.
            throw new NotImplementedException();
        }

        #endregion
    }
}
