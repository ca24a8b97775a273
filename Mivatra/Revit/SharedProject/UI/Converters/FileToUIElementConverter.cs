/*
 * WPF converter that ignores the bound value and returns an image source for the file named in
 * ConverterParameter. It picks PNG or JPEG loading from the extension text in that name. Only the
 * forward direction is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Mivatra.Revit.UI;

namespace Mivatra.Revit.SharedProject.UI.Converters
{
    public class FileToUIElementConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding without ConverterParameter passes null, and ToString then throws
            // NullReferenceException.
            var param = parameter.ToString();

            // The match is case-sensitive and checks PNG first. "Logo.PNG" matches neither test
            // and gives null.
            if (param.Contains(".png"))
            {
                return ImageHelper.PngImageSource(param);
            }
            else
            {
                if (param.Contains(".jpg"))
                {
                    return ImageHelper.JpgImageSource(param);
                }
                else
                {
                    return null;
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter can only be used in one-way bindings; a two-way binding throws here.
            throw new NotImplementedException();
        }

        #endregion Methods
    }
}
