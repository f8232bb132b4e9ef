/*
 * Declares an empty internal helper class with only a parameterless constructor.
 */
using Microsoft.Win32;
using System.Windows;

namespace BraneTia
{
    class RegHelper
    {
        public RegHelper()
        {
        }
    }
}
