/*
 * Hosts the spurs-avoidance page: the spur job's inputs (MCLK in, target frequency, 16-bit
 * fraction), its calculate and write commands, and the register words and frequencies that the
 * calculation chose, all bound to the sheet's SpurAvoidanceSettings.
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
