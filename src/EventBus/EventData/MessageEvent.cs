/*
 * Immutable event payload carrying a message type, status, optional text and a click callback, all
 * fixed at construction and read through getters.
 */
namespace VelsaRo.GuiPart.EventBus.EventData
{
	internal class MessageEvent : BaseEventData
	{
		private readonly MessageEventType _type;
		private readonly MessageEventStatus _status;
		private readonly string _message;
		private readonly ClickDelegate _clickDelegate;

		public MessageEvent(MessageEventType type, MessageEventStatus status, string message, ClickDelegate clickDelegate)
		{
			_type = type;
			_status = status;
			_message = message;
			_clickDelegate = clickDelegate;
		}

		public MessageEvent(MessageEventType type, MessageEventStatus status, string message)
		{
			_type = type;
			_status = status;
			_message = message;
			// Substituting the no-op DefaultClick means the two shorter constructors never leave
			// ClickDelegate null.
			_clickDelegate = DefaultClick;
		}

		/// <summary>
		/// Chains to the three-argument constructor, so Message is null and the callback is
		/// DefaultClick.
		/// </summary>
		public MessageEvent(MessageEventType type, MessageEventStatus status) : this(type, status, null)
		{
		}

		private static void DefaultClick(ClickedButton button)
		{ }

		public MessageEventType Type
		{
			get { return _type; }
		}

		public MessageEventStatus Status
		{
			get { return _status; }
		}

		public string Message
		{
			get { return _message; }
		}

		public ClickDelegate ClickDelegate
		{
			get { return _clickDelegate; }
		}
	}
}
