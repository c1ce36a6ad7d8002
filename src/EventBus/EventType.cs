namespace VelsaRo.GuiPart.EventBus
{
  /// <summary>
  /// Типы событий внутренней системы событий
  /// </summary>
  public enum EventType
  {
    /// <summary>
    /// Members are numbered from zero in order, so inserting one renumbers every member after it.
    /// </summary>
    NetworkChangePosProfile,
    NetworkChangeSalesProfile,
    NetworkChangeKpi,
    NetworkChangeSellers,
    NetworkChangeRatingTrade,
    NetworkChangeShifts,
    PageChangeMainFrame,
    ProgressChangeBig,
    ProgressChangeSmall,
    MessageChangeConfirm,
    MessageChangeDown,
    MessageChangeTechSupport,
    PinpadShiftOpen,
    PinpadShiftClose,
    KeyPress,
    Minimize,
    MonitoringCommand
  }
}
