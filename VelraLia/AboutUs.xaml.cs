using System.Windows;
using System.Windows.Controls;

namespace VelraLia
{
    /// <summary>
    /// Interaction logic for AboutUs.xaml
    /// </summary>
    public partial class AboutUs : Window
    {
        public AboutUs()
        {
            // Loads the layout markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
