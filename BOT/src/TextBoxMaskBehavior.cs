/*
 * Setting MaximumValue on a TextBox hooks its PreviewTextInput. Each typed input is checked
 * against the text it would produce, and rejected by marking the event handled. The default NaN
 * means no upper bound, so only the digits check applies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BOT
{
    /// <summary>
    /// Attached behaviour that lets a TextBox take only digits making a number no greater than
    /// MaximumValue.
    /// </summary>
    public static class TextBoxMaskBehavior
    {
        /// <summary>
        /// The callback fires only when the value changes from NaN, so the handler is attached once
        /// a maximum is actually set.
        /// </summary>
        public static readonly DependencyProperty MaximumValueProperty =
            DependencyProperty.RegisterAttached("MaximumValue", typeof(double), typeof(TextBoxMaskBehavior),
                new FrameworkPropertyMetadata(double.NaN, MaximumValueChangedCallback));

        public static double GetMaximumValue(DependencyObject obj)
        {
            return (double)obj.GetValue(MaximumValueProperty);
        }

        public static void SetMaximumValue(DependencyObject obj, double value)
        {
            obj.SetValue(MaximumValueProperty, value);
        }

        private static void MaximumValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox textBox = d as TextBox;
            if (textBox == null)
                return;
            // Removing the handler first keeps a single subscription however many times the value
            // changes.
            textBox.PreviewTextInput -= TextBox_PreviewTextInput;
            textBox.PreviewTextInput += TextBox_PreviewTextInput;
        }

        private static void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // The text as it would read with the typed characters in place of the selection.
            string text = textBox.Text.Substring(0, textBox.SelectionStart) + e.Text
                + textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength);
            // For example, with text "12", the caret at the end and a maximum of 100, typing "5"
            // gives "125", which exceeds 100 and is blocked.
            e.Handled = !IsValid(text, GetMaximumValue(textBox));
        }

        private static bool IsValid(string text, double maximumValue)
        {
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            // The empty string passes the digit loop and has no number to compare, so it is
            // accepted.
            if (text.Length == 0 || double.IsNaN(maximumValue))
                return true;
            return double.Parse(text) <= maximumValue;
        }
    }
}
