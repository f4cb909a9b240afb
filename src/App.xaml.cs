/*
 * Declares the WPF Application subclass, whose explicit constructor adds nothing beyond the base
 * constructor.
 */
using System.Windows;

namespace ixrano
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
        }
    }
}
