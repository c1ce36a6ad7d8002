/*
 * Event payload holding a progress type and optional message, set only in the constructors; the
 * type-only constructor leaves the message null.
 */
namespace VelsaRo.GuiPart.EventBus.EventData
{
	internal class ProgressEvent : BaseEventData
	{
		private ProgressEventType _type;
		private string _message;

		public ProgressEvent(ProgressEventType type)
		{
			_type = type;
			_message = null;
		}

		public ProgressEvent(ProgressEventType type, string message)
		{
			_type = type;
			_message = message;
		}

		public ProgressEventType Type
		{
			get { return _type; }
		}

		public string Message
		{
			get { return _message; }
		}
	}
}
