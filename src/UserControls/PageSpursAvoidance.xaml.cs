/*
 * Hosts the spurs-avoidance page, which only loads its XAML, an empty grid.
 */
using System.Windows.Controls;

namespace CALVILIX.UserControls
{
    public partial class PageSpursAvoidance : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the PageSpursAvoidance class.
        /// </summary>
        public PageSpursAvoidance()
        {
            InitializeComponent();
        }

    }
}
