/*
 * Turns the shuffle slider's double value into a skill-level label for display.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Resources;
using System.Windows.Controls;
using System.Xml.Serialization;
using Microsoft.Phone.Shell;


namespace _16Puzzle
{
    public  class LevelConverter : IValueConverter
    {
        /// <summary>
        /// Converts the rounded slider value to meaning of skill level.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            if (value is double)
            {
                // Math.Round rounds halves to the even number. So 5.4 gives 5, which is
                // "Moderate"; 5.5 gives 6; and 6.5 also gives 6.
                int level = (int)Math.Round((double)value);
                switch (level)
                {
                    case 1:
                        return "You must be kidding";
                    case 2:
                        return "Whimp";
                    case 3:
                        return "Pussy";
                    case 4:
                        return "Easy";
                    case 5:
                        return "Moderate";
                    case 6:
                        return "It\'s getting tougher.";
                    case 7:
                        return "Hard";
                    case 8:
                        return "Extra hard";
                    case 9:
                        return "Eat this !";
                    case 10:
                        return "So you think UR Einstein ?";


                }

            }

            // A value that is not a double, or that rounds to something outside 1 to 10, yields
            // the integer -1 instead of a label.
            return -1;

        }

        /// <summary>
        /// No reverse mapping exists. The incoming value is handed back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            return value;
        }



    }





}
