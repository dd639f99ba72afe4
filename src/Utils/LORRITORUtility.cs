using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace SetUp.Utils
{
    /// <summary>
    /// Values the company-setup interview shares between its screens.
    /// </summary>
    public static class LORRITORConstants
    {
        /// <summary>
        /// Native handle of the host window that owns the interview's pop-ups; zero leaves them
        /// unowned.
        /// </summary>
        public static IntPtr QBParent;
    }

    /// <summary>
    /// Helpers of the company-setup interview.
    /// </summary>
    public static class LORRITORUtility
    {
        /// <summary>
        /// The Description of each member of the enum, in the order of the members' values. A
        /// member without a Description gives its name.
        /// </summary>
        public static Array EnumToList(Type enumType)
        {
            List<string> descriptions = new List<string>();
            foreach (object value in Enum.GetValues(enumType))
            {
                descriptions.Add(GetDescription(enumType, value));
            }
            return descriptions.ToArray();
        }

        /// <summary>
        /// The member of the enum whose Description (or name) is the given text. Text that no
        /// member has throws an ArgumentException, as Enum.Parse does.
        /// </summary>
        public static object enumValueOf(string description, Type enumType)
        {
            foreach (object value in Enum.GetValues(enumType))
            {
                if (GetDescription(enumType, value) == description)
                {
                    return value;
                }
            }
            throw new ArgumentException("'" + description + "' is not a description of " + enumType.Name);
        }

        private static string GetDescription(Type enumType, object value)
        {
            string name = Enum.GetName(enumType, value);
            FieldInfo field = enumType.GetField(name, BindingFlags.Public | BindingFlags.Static);
            DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : name;
        }

        /// <summary>
        /// True when the whole input fits the pattern. When it does not and showMessage is set, the
        /// message is shown to the user.
        /// </summary>
        public static bool ValidatePattern(string input, string pattern, bool showMessage, string message)
        {
            bool isValid = input != null && Regex.IsMatch(input, "^(?:" + pattern + ")$");
            if (!isValid && showMessage)
            {
                ShowWarningMessage(message);
            }
            return isValid;
        }

        public static void ShowWarningMessage(string message)
        {
            MessageBox.Show(message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// The id handed to the host with ExecQBCommand to open the help topic of the key; the
        /// host knows its topics by their keys, as SetUpTasksWPFViewModel.getHapID() hands them.
        /// </summary>
        public static string GetQBHAPId(string hapKey)
        {
            return hapKey;
        }

        /// <summary>
        /// Depth-first search below the element for one of the given type with the given name.
        /// Templates not applied yet are applied on the way. Returns null when there is none.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type, string name)
        {
            if (element == null)
            {
                return null;
            }
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (type.IsInstanceOfType(element) && frameworkElement != null && frameworkElement.Name == name)
            {
                return element;
            }
            if (frameworkElement != null)
            {
                frameworkElement.ApplyTemplate();
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual found = GetDescendantByType(VisualTreeHelper.GetChild(element, i) as Visual, type, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(characters);
        }
    }
}
