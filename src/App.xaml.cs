using System.Windows;

namespace Win8LockStop
{
    public partial class App : Application
    {
    }
}
