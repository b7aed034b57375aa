/*
 * Binds the settings page to the app's shared AppSettings instance and writes it to storage when
 * Save is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;

namespace _16Puzzle
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        App MyApp = App.Current as App;

        public SettingsPage()
        {
            InitializeComponent();
            // This is the same object that App saves on deactivation and closing, so slider edits
            // persist even if Save is never pressed.
            DataContext = MyApp.Settings;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Save_Click(object sender, EventArgs e)
        {
            MyApp.Settings.Save();
        }

        
        private void sldrShuffles_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Pushes the slider's current value through its Value binding on every change, so
            // Settings.Shuffles updates immediately.
            try
            {
                (sender as Slider).GetBindingExpression(Slider.ValueProperty).UpdateSource();
            } catch{}

        }

    }
}
