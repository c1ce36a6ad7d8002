/*
 * A confirmation box that ShowMe makes visible with a message. Either button collapses it,
 * publishes a MessageChangeConfirm event carrying Hide and Success on the shared GUI event bus,
 * and then reports the pressed button through ClickDelegate.
 */
using System.Windows.Controls;
using GiftomanApi.Interface;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;

namespace VelsaRo.GuiPart.Views.Components
{
    public partial class MessageConfirm : UserControl
    {
        /// <summary>
        /// Set by the caller. If it is left null, a click still hides the box and publishes the
        /// event but reports no button.
        /// </summary>
        public ClickDelegate ClickDelegate;

        public MessageConfirm()
        {
            InitializeComponent();
            ButtonOk.Click += ButtonOkClick;
            ButtonCancel.Click += ButtonCancelClick;
        }

        private void ButtonOkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Collapsed;
            // The hide event goes out before ClickDelegate runs, and Cancel publishes the same
            // Hide/Success event as OK, so only the callback tells the two apart.
            GmGuiEventManager.Publisher.PublishData(new EventMessage(
                EventType.MessageChangeConfirm, new MessageEvent(MessageEventType.Hide, MessageEventStatus.Success, null)));
            if (null != ClickDelegate) ClickDelegate(ClickedButton.Confirm);
        }

        private void ButtonCancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Collapsed;
            GmGuiEventManager.Publisher.PublishData(new EventMessage(
                EventType.MessageChangeConfirm, new MessageEvent(MessageEventType.Hide, MessageEventStatus.Success, null)));
            if (null != ClickDelegate) ClickDelegate(ClickedButton.Cancel);
        }

        public void ShowMe(string msg)
        {
            Visibility = System.Windows.Visibility.Visible;
            TextBlockMessage.Text = msg;
        }
    }
}
