using System.Windows;

namespace MonitorPrintMob
{
    public partial class App : Application
    {
    }
}
