/*
 * Declares the WPF application class; its empty constructor adds no startup work.
 */
using System.Windows;

namespace SolsaDex;

public partial class App : Application
{
    public App()
    {
    }
}
