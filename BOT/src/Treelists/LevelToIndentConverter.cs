/*
 * Turns a tree item's nesting level into a horizontal indent for WPF binding, in one direction
 * only.
 */
using System.Globalization;
using System;
using System.Windows.Data;

namespace Treelists
{
    public class LevelToIndentConverter : IValueConverter
    {
        public object Convert(object o, System.Type type, object parameter,
                              CultureInfo culture)
        {
            double indentPerLevel = 0;
            if (parameter != null)
            {
                // If the parameter is missing or cannot be parsed, the indent per level stays 0,
                // so every level maps to 0.
                double.TryParse(parameter.ToString(), out indentPerLevel);
            }
            // The value must be a boxed int; level 3 with parameter "19" gives 57.0.
            return (int)o * indentPerLevel;
        }

        public object ConvertBack(object o, Type type, object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
