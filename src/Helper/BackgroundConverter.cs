/*
 * Turns a log level into a background brush for a WPF binding: the bound value's text is parsed as
 * a LogLevel, and a switch picks the color. Only the forward direction is implemented.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Helper
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    public class BackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.Parse accepts either a member name or a number, so "Error" and "2" both give
            // Error. A number outside the enum, such as "7", still parses and falls to the default
            // branch as green.
            LogLevel level = (LogLevel)Enum.Parse(typeof(LogLevel), value.ToString());
            Color color = Colors.Transparent;
            switch (level)
            {
                case LogLevel.Warning:
                    color = Colors.LightYellow;
                    break;
                case LogLevel.Critical:
                case LogLevel.Error:
                    color = Colors.Red;
                    break;
                case LogLevel.Unknown:
                    color = Colors.Transparent;
                    break;
                case LogLevel.Information:
                case LogLevel.Verbose:
                default:
                    color = Colors.Green;
                    break;
            }

            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
