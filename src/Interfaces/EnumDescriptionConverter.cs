/*
 * Converts an enum value bound in XAML into display text: the text of the member's
 * DescriptionAttribute, or the member name when there is none or it is empty. Converting back
 * always yields an empty string.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Windows.Data;

namespace ZalriLor.Interfaces
{
    /// <summary>
    /// Converter used in XAML to display descriptions of enums
    /// </summary>
    public class EnumDescriptionConverter : IValueConverter
    {
        private String GetEnumDescription(Enum enumObj)
        {
            if (enumObj == null)
                return string.Empty;

            FieldInfo fieldInfo = enumObj.GetType().GetField(enumObj.ToString());

            object[] attribArray = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attribArray.Length == 0)
            {
                // With no description attribute, the member name is shown.
                return enumObj.ToString();
            }
            else
            {
                DescriptionAttribute attrib = attribArray[0] as DescriptionAttribute;
                return attrib.Description;
            }
        }

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value casts to a null Enum and yields null. A value that is not an enum
            // throws InvalidCastException here.
            Enum myEnum = (Enum)value;
            if (myEnum == null)
                return null;

            string description = GetEnumDescription(myEnum);
            // An attribute such as [Description("")] gives an empty description, so the member
            // name is shown instead.
            if (!string.IsNullOrEmpty(description))
                return description;

            return myEnum.ToString();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
