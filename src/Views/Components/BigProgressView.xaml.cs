/*
 * Shows a full-size busy overlay with a text line and a spinning image, and hides it again.
 * ShowProgress makes the control visible and starts an endless one-second 0-to-360 rotation only
 * when no spin is running. HideProgress collapses the control and, if a spin is running, stops it,
 * so the flag keeps show and hide calls paired.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.Properties;

namespace VelsaRo.GuiPart.Views.Components
{
    public partial class ProgressViewFull : UserControl
    {
        /// <summary>
        /// True from the moment ShowProgress starts a spin until HideProgress stops it, so repeated
        /// ShowProgress calls only replace the text.
        /// </summary>
        private bool _animatingNow;

        public ProgressViewFull()
        {
            InitializeComponent();
        }

        public void ShowProgress(string message)
        {
            // A null message falls back to the localized default text, while an empty string is
            // shown as it is.
            if (null == message) message = Strings.BigProgress_Message;
            ProgressText.Text = message;
            Visibility = Visibility.Visible;
            if (_animatingNow == false)
            {
                var rotateTransform = new RotateTransform();
                ImageSpinner.RenderTransform = rotateTransform;
                // Rotating about the relative centre (0.5, 0.5) keeps the image turning in place
                // instead of around its top-left corner.
                ImageSpinner.RenderTransformOrigin = new Point(0.5, 0.5);
                var doubleAnimation = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1)))
                                          {RepeatBehavior = RepeatBehavior.Forever};
                rotateTransform.BeginAnimation(RotateTransform.AngleProperty, doubleAnimation);
                _animatingNow = true;
            }
        }

        public void HideProgress()
        {
            Visibility = Visibility.Collapsed;
            if (_animatingNow == false) return;
            // Stopping the animation and dropping the transform stops the spin. The next ShowProgress
            // then builds a fresh transform.
            ImageSpinner.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, null);
            ImageSpinner.RenderTransform = null;
            _animatingNow = false;
        }
    }
}
