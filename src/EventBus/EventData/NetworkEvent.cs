/*
 * Immutable event payload pairing a network action with an optional model; the single-argument
 * constructor chains through with a null model.
 */
using GiftomanApi.Models;

namespace VelsaRo.GuiPart.EventBus.EventData
{
	internal class NetworkEvent : BaseEventData
	{
		private readonly NetworkActionType _action;
		private readonly GmBaseModel _model;

		public NetworkEvent(NetworkActionType action, GmBaseModel model)
		{
			_action = action;
			_model = model;
		}

		public NetworkEvent(NetworkActionType action) : this(action, null)
		{
		}

		public NetworkActionType Action
		{
			get { return _action; }
		}

		public GmBaseModel Model
		{
			get { return _model; }
		}
	}
}
