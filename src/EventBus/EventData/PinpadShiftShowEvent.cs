/*
 * Immutable event payload holding a pinpad state together with the selected personal-shift entry,
 * both supplied once at construction and exposed through read-only getters.
 */
using GiftomanApi.Models.Responses;

namespace VelsaRo.GuiPart.EventBus.EventData
{
	internal class PinpadShiftShowEvent : BaseEventData
	{
		private readonly PinpadState _state;
		private readonly PersonalShiftPersonal _selectedPersonal;

		public PinpadShiftShowEvent(PinpadState state, PersonalShiftPersonal selectedPersonal)
		{
			_state = state;
			_selectedPersonal = selectedPersonal;
		}

		public PinpadState State
		{
			get { return _state; }
		}

		public PersonalShiftPersonal SelectedPersonal
		{
			get { return _selectedPersonal; }
		}
	}
}
