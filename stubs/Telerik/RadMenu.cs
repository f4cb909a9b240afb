// Stand-in for Telerik UI for WPF's RadMenu, RadMenuItem and RadRoutedEventArgs, written from the program's calls.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }

    public class RadMenu : Menu
    {
    }

    public class RadMenuItem : MenuItem
    {
        // The program's Click handlers take RadRoutedEventArgs, so the item raises its own Click.
        public new event EventHandler<RadRoutedEventArgs> Click;

        protected override void OnClick()
        {
            base.OnClick();
            EventHandler<RadRoutedEventArgs> handler = Click;
            if (handler != null)
            {
                handler(this, new RadRoutedEventArgs(MenuItem.ClickEvent, this));
            }
        }
    }
}
