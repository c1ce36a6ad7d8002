/*
 * Plays a looping sliding animation on the progress control while it is shown and stops it when it
 * is hidden. _animatingNow keeps a show from stacking a second animation and keeps a hide from
 * touching a missing transform.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace VelsaRo.GuiPart.Views.Components
{
    /// <summary>
    /// Interaction logic for SmallProgressView.xaml
    /// </summary>
    public partial class ProgressView
    {
        bool _animatingNow;

        public ProgressView()
        {
            InitializeComponent();

            this.IsVisibleChanged += ProgressView_IsVisibleChanged;
        }

        void ProgressView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                if (_animatingNow)
                    return;

                TranslateTransform translate = new TranslateTransform();
                this.RenderTransform = translate;

                // Moves the control from 0 to 524 units to the right over 3 seconds, then jumps
                // back and repeats until stopped.
                DoubleAnimation animation = new DoubleAnimation(0, 524, TimeSpan.FromSeconds(3))
                {
                    RepeatBehavior = RepeatBehavior.Forever
                };
                translate.BeginAnimation(TranslateTransform.XProperty, animation);
                // Set only after the animation has begun, and cleared together with the transform
                // when the control is hidden.
                _animatingNow = true;
            }
            else
            {
                if (!_animatingNow)
                    return;

                // Stops the animation and detaches its transform; a fresh one is built on the next show.
                this.RenderTransform.BeginAnimation(TranslateTransform.XProperty, null);
                this.RenderTransform = null;
                _animatingNow = false;
            }
        }
    }
}
