// Stand-in of the Windows Phone SDK: page navigation, Microsoft.Phone.Controls, .Shell and .Tasks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    /// <summary>
    /// Empty here: pages and handlers get no Uri or NavigationMode, unlike Silverlight's
    /// NavigationEventArgs.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigatingCancelEventArgs : CancelEventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }

        public void RemoveBackEntry()
        {
            frame.RemoveBackEntry();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal bool BackKeyPress()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnBackKeyPress(e);
            return e.Cancel;
        }
    }

    /// <summary>
    /// Shows one page at a time and keeps the pages behind it. Navigation waits in a queue until the device runs it,
    /// after the handler that asked for it has returned.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Queue<Action> pending = new Queue<Action>();
        private readonly Stack<Page> backStack = new Stack<Page>();
        private readonly NavigationService service;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            PhoneHost.Frame = this;
        }

        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        internal Page Page
        {
            get { return Content as Page; }
        }

        public bool Navigate(Uri source)
        {
            pending.Enqueue(() => Open(source));
            return true;
        }

        public void GoBack()
        {
            pending.Enqueue(() => Show(backStack.Pop()));
        }

        public void RemoveBackEntry()
        {
            backStack.Pop();
        }

        internal bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        internal void RunPending()
        {
            while (pending.Count > 0)
                pending.Dequeue()();
        }

        private void Open(Uri source)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            // A query string is not split off here, so "/Page.xaml?id=1" matches no resource and
            // fails, whereas the phone hands the query to the page.
            string name = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => string.Equals(n, source.OriginalString.TrimStart('/'), StringComparison.OrdinalIgnoreCase));
            if (name == null)
            {
                if (NavigationFailed != null)
                    NavigationFailed(this, new NavigationFailedEventArgs());
                return;
            }
            if (Page != null)
                backStack.Push(Page);
            string cls = (string)XamlLoader.Read(assembly, name).Root.Attribute(XamlLoader.X + "Class");
            Show((Page)Activator.CreateInstance(assembly.GetType(cls)));
        }

        private void Show(Page page)
        {
            if (Page != null)
                Page.NavigatedFrom();
            Content = page;
            page.NavigationService = service;
            page.NavigatedTo();
            page.RaiseLoaded();
            if (Navigated != null)
                Navigated(this, new NavigationEventArgs());
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching()
        {
            if (Launching != null)
                Launching(this, new LaunchingEventArgs());
        }

        /// <summary>
        /// The app comes back with its objects intact, as from the phone's dormant state; the phone
        /// can instead tombstone the app and start it anew.
        /// </summary>
        internal void RaiseDeactivatedAndActivated()
        {
            if (Deactivated != null)
                Deactivated(this, new DeactivatedEventArgs());
            if (Activated != null)
                Activated(this, new ActivatedEventArgs());
        }

        internal void RaiseClosing()
        {
            if (Closing != null)
                Closing(this, new ClosingEventArgs());
        }
    }

    public class ApplicationBar
    {
        /// <summary>
        /// IsVisible and IsMenuEnabled start false here; the phone's ApplicationBar starts with
        /// both true.
        /// </summary>
        public ApplicationBar()
        {
            MenuItems = new List<object>();
        }

        public bool IsVisible { get; set; }
        public bool IsMenuEnabled { get; set; }
        public IList MenuItems { get; private set; }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class PhotoResult : EventArgs
    {
        internal PhotoResult(Stream chosenPhoto)
        {
            ChosenPhoto = chosenPhoto;
        }

        /// <summary>
        /// Error is never set and there is no TaskResult; a cancel shows only as a null
        /// ChosenPhoto.
        /// </summary>
        public Exception Error { get; private set; }
        public Stream ChosenPhoto { get; private set; }
    }

    /// <summary>
    /// Show() hands the question to the device, which answers with a file or a cancel.
    /// </summary>
    public class PhotoChooserTask
    {
        public int PixelHeight { get; set; }
        public int PixelWidth { get; set; }
        public bool ShowCamera { get; set; }

        public event EventHandler<PhotoResult> Completed;

        /// <summary>
        /// The phone crops the chosen picture to PixelWidth by PixelHeight; here the file's stream
        /// is passed on uncut.
        /// </summary>
        public void Show()
        {
            PhoneHost.Chooser = this;
            PhoneHost.Print("PhotoChooser: " + PixelWidth + " x " + PixelHeight + " pixels" + (ShowCamera ? ", camera allowed" : ""));
        }

        internal void Complete(Stream chosenPhoto)
        {
            if (Completed != null)
                Completed(this, new PhotoResult(chosenPhoto));
        }
    }
}
