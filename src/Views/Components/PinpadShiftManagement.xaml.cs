/*
 * A numeric keypad overlay that collects either a phone number (activation) or a PIN (shift start
 * or end) for one selected staff member and sends the matching request. SetState must run first:
 * it stores the mode and person, clears the field, sets its length limit and makes the control
 * visible. Ok, Enter and the PIN-request button disable the input and show the big progress
 * indicator, and each async result callback re-enables the input, hides the indicator and
 * publishes a success or error message. A successful activation chains into a PIN request and
 * switches to ShiftStart. A successful shift start or stop refreshes shift data and closes the
 * overlay with a PinpadShiftClose event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GiftomanApi;
using GiftomanApi.Models;
using GiftomanApi.Models.Responses;
using GiftomanApi.Requests;
using VelsaRo.GuiPart.EventBus;
using VelsaRo.GuiPart.EventBus.EventData;
using VelsaRo.Properties;
using Action = System.Action;
using DataFormats = System.Windows.DataFormats;

namespace VelsaRo.GuiPart.Views.Components {
	public partial class PinpadShiftManagement : UserControl {
		/// <summary>
		/// Mode set by SetState; it picks the length range, the request that Ok sends and the
		/// button layout.
		/// </summary>
		private PinpadState _state;
		/// <summary>
		/// Person every request is made for; SetState must set it before any button uses it.
		/// </summary>
		private PersonalShiftPersonal _selectedPersonal;

		public PinpadShiftManagement() {
			InitializeComponent();

			// Digit buttons go through AppendStr so the current MaxLength is respected; keyboard
			// and paste input are filtered by the handlers further down.
			ButtonNum1.Click += (o, e) => AppendStr("1");
			ButtonNum2.Click += (o, e) => AppendStr("2");
			ButtonNum3.Click += (o, e) => AppendStr("3");
			ButtonNum4.Click += (o, e) => AppendStr("4");
			ButtonNum5.Click += (o, e) => AppendStr("5");
			ButtonNum6.Click += (o, e) => AppendStr("6");
			ButtonNum7.Click += (o, e) => AppendStr("7");
			ButtonNum8.Click += (o, e) => AppendStr("8");
			ButtonNum9.Click += (o, e) => AppendStr("9");
			ButtonNum0.Click += (o, e) => AppendStr("0");
			// Drops the last character; "12" becomes "1", and both "1" and "" become "".
			ButtonNumBackspace.Click +=
				(o, e) => TextBoxInput.Text =
						TextBoxInput.Text.Length > 1 ? TextBoxInput.Text.Substring(0, TextBoxInput.Text.Length - 1) : "";
			// Only hides the overlay and tells listeners it closed; a request already in flight is
			// not stopped, and its callback still runs.
			ButtonCancel.Click += (o, e) => {
				Visibility = Visibility.Collapsed;
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PinpadShiftClose));
			};

			ButtonNumOk.Click += (o, e) => OnClickOk();
			ButtonOk.Click += (o, e) => OnClickOk();
			// Asks for the PIN to be sent again; the input stays disabled until OnSalePinResult
			// re-enables it.
			ButtonForget.Click += (o, e) => {
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
						new ProgressEvent(ProgressEventType.Show)));
				TextBoxInput.IsEnabled = false;

				var request = new GmSalePinRequest(_selectedPersonal.UID);
				request.ExecuteAsync(OnSalePinResult);
			};
		}

		/// <summary>
		/// Each branch clears the text and sets MaxLength before CheckVisual, so the buttons match
		/// an empty field. Activate uses the phone limits and hides Forget, while both shift states
		/// use the PIN limits and show it. A state not listed here keeps the previous title and
		/// limits.
		/// </summary>
		public void SetState(PinpadState state, PersonalShiftPersonal selectedPersonal) {
			_state = state;
			_selectedPersonal = selectedPersonal;

			if (state == PinpadState.Activate) {
				TextBlockTitle.Text = string.Format(Strings.PinpadShifts_TitleActivation, _selectedPersonal.Name);
				TextBlockTitle.Foreground = Brushes.Black;
				TextBlockDescription.Text = Strings.PinpadShifts_MessagePin;
				TextBoxInput.MaxLength = PHONE_MAX_LENGTH;
				TextBoxInput.Text = "";
				ButtonForget.Visibility = Visibility.Collapsed;
			} else if (state == PinpadState.ShiftStart) {
				TextBlockTitle.Text = string.Format(Strings.PinpadShifts_ShiftStart, _selectedPersonal.Name);
				TextBlockTitle.Foreground = Brushes.Green;
				TextBlockDescription.Text = Strings.PinpadShifts_MessageConfirmation;
				TextBoxInput.MaxLength = PIN_MAX_LENGTH;
				TextBoxInput.Text = "";
				ButtonForget.Visibility = Visibility.Visible;
			} else if (state == PinpadState.ShiftEnd) {
				TextBlockTitle.Text = string.Format(Strings.PinpadShifts_ShiftEnd, _selectedPersonal.Name);
				TextBlockTitle.Foreground = Brushes.Red;
				TextBlockDescription.Text = Strings.PinpadShifts_MessageConfirmation;
				TextBoxInput.MaxLength = PIN_MAX_LENGTH;
				TextBoxInput.Text = "";
				ButtonForget.Visibility = Visibility.Visible;
			}

			CheckVisual();
			Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Appends only while below MaxLength; with the PIN limit of 6 and "123456" entered, a
		/// seventh digit is ignored.
		/// </summary>
		private void AppendStr(string str) {
			if (TextBoxInput.Text.Length < TextBoxInput.MaxLength) {
				TextBoxInput.Text += str;
			}
		}

		/// <summary>
		/// Inclusive length ranges shared by CheckVisual and the Enter handler: phone 10–11 digits,
		/// PIN 4–6 digits.
		/// </summary>
		private static int PHONE_MIN_LENGTH = 10;
		private static int PHONE_MAX_LENGTH = 11;

		private static int PIN_MIN_LENGTH = 4;
		private static int PIN_MAX_LENGTH = 6;

		/// <summary>
		/// Ok is offered only when the length is in range for the current state; otherwise the
		/// PIN-request button is shown in its place, except during activation.
		/// </summary>
		private void CheckVisual() {
			int textLength = TextBoxInput.Text.Length;

			bool state;
			// In a shift state, 3 digits gives false (Forget shown, Ok hidden) and 4 digits gives
			// true (Ok shown).
			if (_state == PinpadState.Activate) {
				state = textLength >= PHONE_MIN_LENGTH && textLength <= PHONE_MAX_LENGTH;
			}
			else {
				state = textLength >= PIN_MIN_LENGTH && textLength <= PIN_MAX_LENGTH;
			}

			ButtonNumOk.IsEnabled = state;

			if (state) {
				ButtonForget.Visibility = Visibility.Collapsed;
				ButtonOk.Visibility = Visibility.Visible;
			}
			else {
				ButtonForget.Visibility = _state == PinpadState.Activate ? Visibility.Collapsed : Visibility.Visible;
				ButtonOk.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Marks the input handled when it holds any non-digit, so typed letters never reach the
		/// box.
		/// </summary>
		private void TextBoxInput_OnPreviewTextInput(object sender, TextCompositionEventArgs e) {
			e.Handled = !IsTextAllowed(e.Text);
		}

		/// <summary>
		/// False when any character falls outside 0–9; an empty string has no match and is allowed.
		/// </summary>
		private static bool IsTextAllowed(string text) {
			System.Text.RegularExpressions.Regex regex =
				new System.Text.RegularExpressions.Regex("[^0-9]+");
			return !regex.IsMatch(text);
		}

		/// <summary>
		/// Re-runs CheckVisual on every change, including changes made by the keypad and Backspace,
		/// so Ok and Forget follow the current length.
		/// </summary>
		private void TextBoxInput_OnTextChanged(object sender, TextChangedEventArgs e) {
			CheckVisual();
		}

		/// <summary>
		/// The input is disabled until the matching result callback re-enables it, and Ok does
		/// nothing meanwhile, so a second tap cannot send a duplicate request.
		/// </summary>
		private void OnClickOk() {
			if (!TextBoxInput.IsEnabled) return;

			GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
					new ProgressEvent(ProgressEventType.Show)));

		    if (_state == PinpadState.Activate) {
				var request = new GmSalesExtAccountRequest(_selectedPersonal.UID, _selectedPersonal.Login,
						TextBoxInput.Text);
				request.ExecuteAsync(OnSalesExtAccountResult);
			}
			else if (_state == PinpadState.ShiftStart) {
				var request = new GmSaleSessionStartRequest(_selectedPersonal.UID, TextBoxInput.Text);
				request.ExecuteAsync(OnSaleSessionStartResult);
			}
			else if (_state == PinpadState.ShiftEnd) {
				var request = new GmSaleSessionStopRequest(_selectedPersonal.UID, TextBoxInput.Text);
				request.ExecuteAsync(OnSaleSessionStopResult);
			}

			TextBoxInput.IsEnabled = false;
		}

		/// <summary>
		/// Control changes go through Dispatcher.Invoke, while events are published from whichever
		/// thread runs the callback. The pinpad mode is left as it is, and only a message is shown.
		/// </summary>
		private void OnSalePinResult(GmError error, GmBaseModel model, double requestTime) {
			Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
				TextBoxInput.IsEnabled = true;
			}));

			GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
					new ProgressEvent(ProgressEventType.Hide)));
			
            if (error == null) {
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
						new MessageEvent(MessageEventType.Show, MessageEventStatus.Success, Strings.Pinpad_PinRequested)
						));
			}
			else {
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
						new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, error.Message)));
			}
		}

		/// <summary>
		/// On success, shows the small progress indicator, asks GlobalNetworkManager for the shift
		/// list, then hides the overlay and publishes the close event on the UI thread. On error
		/// the overlay stays open with input re-enabled, so the PIN can be tried again.
		/// </summary>
		private void OnSaleSessionStartResult(GmError error, GmBaseModel model, double requestTime) {
			Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
				TextBoxInput.IsEnabled = true;
			}));

			GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
					new ProgressEvent(ProgressEventType.Hide)));

			if (error == null) {
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
						new MessageEvent(MessageEventType.Show, MessageEventStatus.Success, Strings.Pinpad_ShiftOpened)));

				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeSmall,
						new ProgressEvent(ProgressEventType.Show)));

				GlobalNetworkManager.RequestShifts();

				Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
					Visibility = Visibility.Collapsed;
					GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PinpadShiftClose));
				}));
			}
			else {
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
						new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, error.Message)));
			}
		}

		/// <summary>
		/// Same flow as the shift-start callback; only the success message differs.
		/// </summary>
		private void OnSaleSessionStopResult(GmError error, GmBaseModel model, double requestTime) {
			Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
				TextBoxInput.IsEnabled = true;
			}));

			GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
					new ProgressEvent(ProgressEventType.Hide)));

			if (error == null) {
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
						new MessageEvent(MessageEventType.Show, MessageEventStatus.Success, Strings.Pinpad_ShiftClosed)));

				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeSmall,
						new ProgressEvent(ProgressEventType.Show)));

				GlobalNetworkManager.RequestShifts();

				Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
					Visibility = Visibility.Collapsed;
					GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.PinpadShiftClose));
				}));
			}
			else {
				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
						new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, error.Message)));
			}
		}

		/// <summary>
		/// On success the big progress indicator and the disabled input are left as they are,
		/// because the chained PIN request's callback, OnSalePinResult, hides the indicator and
		/// re-enables input. SetState then switches to ShiftStart, clearing the phone number and
		/// applying the PIN limits, so the user next enters the PIN that was just requested.
		/// </summary>
		private void OnSalesExtAccountResult(GmError error, GmBaseModel model, double requestTime) {
			if (error == null) {
				Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
				    var request = new GmSalePinRequest(_selectedPersonal.UID);
				    request.ExecuteAsync(OnSalePinResult);

				    SetState(PinpadState.ShiftStart, _selectedPersonal);
				}));
			}
			else {
				// The error path matches the other callbacks: re-enable input, hide the indicator
				// and show the server's message.
				Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
					TextBoxInput.IsEnabled = true;
				}));

				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.ProgressChangeBig,
						new ProgressEvent(ProgressEventType.Hide)));

				GmGuiEventManager.Publisher.PublishData(new EventMessage(EventType.MessageChangeDown,
						new MessageEvent(MessageEventType.Show, MessageEventStatus.Error, error.Message)));
			}
		}
		
		/// <summary>
		/// Enter applies the same length ranges as CheckVisual before calling OnClickOk; in
		/// activation a 9-digit number is ignored. Other keys are not handled here.
		/// </summary>
		private void TextBoxInput_OnKeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return) {
				int textLength = TextBoxInput.Text.Length;

				if (_state == PinpadState.Activate && (textLength < PHONE_MIN_LENGTH || textLength > PHONE_MAX_LENGTH)) {
					return;
				}

				if ((_state == PinpadState.ShiftEnd || _state == PinpadState.ShiftStart) && (textLength < PIN_MIN_LENGTH || textLength > PIN_MAX_LENGTH)) {
					return;
				}

				OnClickOk();
			}
		}

		/// <summary>
		/// Pasting is cancelled unless the data is string text made only of digits; "1234" pastes,
		/// while "12-34" or non-text data is rejected.
		/// </summary>
		private void TextBoxInput_OnPastingPastingHandler(object sender, DataObjectPastingEventArgs e) {
			if (e.DataObject.GetDataPresent(typeof(String))) {
				String text = (String)e.DataObject.GetData(typeof(String));
				if (!IsTextAllowed(text)) e.CancelCommand();
			}
			else e.CancelCommand();
		}
	}
}
