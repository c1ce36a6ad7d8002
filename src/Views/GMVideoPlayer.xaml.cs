using System;
using System.IO;
using System.Windows;

namespace VelsaRo.GuiPart.Views
{
    /// <summary>
    /// Plays the video manual from the program folder while the page is shown, and stops it when
    /// the page is hidden, so each visit starts from the beginning.
    /// </summary>
    public partial class GMVideoPlayer
    {
        private const string VIDEO_PATH = "Media\\manual.avi";

        public GMVideoPlayer()
        {
            InitializeComponent();

            MediaPlayer.Source = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, VIDEO_PATH), UriKind.Absolute);
            IsVisibleChanged += GMVideoPlayer_IsVisibleChanged;
        }

        private void GMVideoPlayer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                MediaPlayer.Play();
            else
                MediaPlayer.Stop();
        }
    }
}
