// Stand-in for the outside WPFTaskbarNotifier library (no registry serves it): a tray icon placed in the
// XAML tree. The icon itself is Windows Forms' NotifyIcon; a right click opens the element's WPF
// ContextMenu and a double click raises MouseDoubleClick.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace WPFTaskbarNotifier
{
    public class NotifyIcon : FrameworkElement
    {
        public static readonly RoutedEvent MouseDoubleClickEvent =
            Control.MouseDoubleClickEvent.AddOwner(typeof(NotifyIcon));

        private System.Windows.Forms.NotifyIcon trayIcon;

        public NotifyIcon()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public event MouseButtonEventHandler MouseDoubleClick
        {
            add { AddHandler(MouseDoubleClickEvent, value); }
            remove { RemoveHandler(MouseDoubleClickEvent, value); }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (trayIcon != null)
                return;

            // Windows Forms shows no tray icon without an Icon.
            trayIcon = new System.Windows.Forms.NotifyIcon();
            trayIcon.Icon = System.Drawing.SystemIcons.Application;
            trayIcon.MouseUp += TrayIcon_MouseUp;
            trayIcon.MouseDoubleClick += TrayIcon_MouseDoubleClick;
            trayIcon.Visible = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (trayIcon == null)
                return;

            trayIcon.Visible = false;
            trayIcon.Dispose();
            trayIcon = null;
        }

        private void TrayIcon_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Right || ContextMenu == null)
                return;

            ContextMenu.PlacementTarget = this;
            ContextMenu.Placement = PlacementMode.MousePoint;
            ContextMenu.IsOpen = true;
        }

        private void TrayIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            MouseButton button;
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Right: button = MouseButton.Right; break;
                case System.Windows.Forms.MouseButtons.Middle: button = MouseButton.Middle; break;
                default: button = MouseButton.Left; break;
            }

            MouseButtonEventArgs args = new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, button);
            args.RoutedEvent = MouseDoubleClickEvent;
            args.Source = this;
            RaiseEvent(args);
        }
    }
}
