/*
 * Shows a sine wave that scrolls by sliding its path 60 units left each second, then restarting. A
 * Loaded trigger begins the storyboard; Stop and Run halt or resume it and skip when it is
 * missing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CALVILIX.UserControls.MAnimations
{
    public partial class SineWaveUserControl : UserControl
    {
        public SineWaveUserControl()
        {
            InitializeComponent();
            Stop();
        }

        /// <summary>
        /// Begins the storyboard again each time it completes. The path repeats every 60 units, so
        /// the jump from -60 back to 0 is seamless.
        /// </summary>
        private void SineWaveStoryboard_OnCompleted(object sender, EventArgs e)
        {
            _sineWaveStoryboard.Storyboard.Begin(this, true);
        }

        public void Stop()
        {
            if (_sineWaveStoryboard != null && _sineWaveStoryboard.Storyboard != null)
            {
                _sineWaveStoryboard.Storyboard.Pause(this);
            }
        }

        public void Run()
        {
            if (_sineWaveStoryboard != null && _sineWaveStoryboard.Storyboard != null)
            {
                _sineWaveStoryboard.Storyboard.Resume(this);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(Stop));
        }        
    }
}
