/*
 * Application class for the on-screen keyboard, with an empty constructor.
 */
using System.Windows;
using System.Windows.Controls;


namespace OnScreenKeyboard
{
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
