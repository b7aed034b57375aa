/*
 * Keeps the puzzle's shuffle setting as XML in isolated storage and raises change notifications so
 * bound controls follow edits. App replaces its Settings instance with a fresh Load on launch and
 * on activation, and calls Save on deactivation and closing. The settings page binds to that same
 * instance and can also Save on demand.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace _16Puzzle
{
    public class AppSettings : INotifyPropertyChanged
    {
      private const string filename = "settings.xml";
      public double Shuffles
      {
          get { return  _Shuffles; }
          set
          {
              _Shuffles = value;
              OnPropertyChanged("Shuffles");
          }
      }
      /// <summary>
      /// The default of 5.0 is used on first run and whenever the stored file cannot be read;
      /// LevelConverter shows it as "Moderate".
      /// </summary>
      private double _Shuffles = 5.0;

      public AppSettings()
      {
      }

      public void Save()
      {
          IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
          // CreateFile replaces any existing settings file, so each Save writes the whole object
          // again rather than appending.
          IsolatedStorageFileStream stream = iso.CreateFile(filename);
          // XmlSerializer writes the public read/write properties, which here is Shuffles.
          XmlSerializer xs = new XmlSerializer(this.GetType());
          xs.Serialize(stream, this);
          stream.Close();
          stream.Dispose();
      }

      /// <summary>
      /// Returns defaults when no file exists, so callers always receive an instance.
      /// </summary>
      public static AppSettings Load()
      {
          IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
          AppSettings appSettings;
          if (iso.FileExists(filename))
          {
              IsolatedStorageFileStream stream = iso.OpenFile(filename, FileMode.Open);
              XmlSerializer xs = new XmlSerializer(typeof(AppSettings));
              try
              {
                  appSettings = xs.Deserialize(stream) as AppSettings;
              }
              catch (InvalidOperationException)
              {
                  // A corrupt or truncated file falls back to defaults; the next Save replaces it.
                  appSettings = new AppSettings();
              }
              stream.Close();
              stream.Dispose();
          }
          else
          {
              appSettings = new AppSettings();
          }
          return appSettings;
      }


        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
