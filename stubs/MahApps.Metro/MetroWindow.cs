// Stand-in for MahApps.Metro's MetroWindow (the package registry does not serve MahApps.Metro):
// a plain WPF Window with the one member PartsBin sets.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public bool TryToBeFlickerFree { get; set; }
    }
}
