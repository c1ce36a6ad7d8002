/*
 * Holds one arbitrary object in the Data dependency property, a Freezable that can sit in
 * resources and pass a bound value to elements without access to the data context.
 */
using System.Windows;

namespace VelsaRo.GuiPart.ViewModels.Helpers
{
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this factory to create new instances when it clones.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object),
                typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
