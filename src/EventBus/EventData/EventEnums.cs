namespace VelsaRo.GuiPart.EventBus.EventData
{
  public enum NetworkActionType
  {
    Started,
    FinishSuccess,
    FinishError
  }

  public enum ProgressEventType
  {
    Show,
    Hide
  }

  public enum MessageEventType
  {
    Show,
    Hide
  }

  public enum MessageEventStatus
  {
    Success,
    Error
  }

  public enum ClickedButton
  {
    Confirm,
    Cancel
  }

  /// <summary>
  /// Receives the button that closed a message box.
  /// </summary>
  public delegate void ClickDelegate(ClickedButton button);

  /// <summary>
  /// Activate asks a phone number; ShiftStart and ShiftEnd ask the PIN.
  /// </summary>
  public enum PinpadState
  {
    Activate,
    ShiftStart,
    ShiftEnd
  }

  public enum EnumMainPages
  {
    Main,
    Kpi,
    Plans,
    Shifts,
    RatingTrade,
    VideoManual
  }
}
