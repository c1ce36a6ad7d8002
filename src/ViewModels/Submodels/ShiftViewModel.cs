using System;
using GiftomanApi.Models.Responses;
using VelsaRo.GuiPart.Utils;
using VelsaRo.Properties;

namespace VelsaRo.GuiPart.ViewModels.Submodels
{
    /// <summary>
    /// One row of the shift list: the employee, a readable state and the time on shift. The values
    /// are fixed when the row is built; the list is rebuilt on every refresh.
    /// </summary>
    public class ShiftViewModel
    {
        private readonly PersonalShiftPersonal _shift;
        private readonly string _state;
        private readonly string _timeOnShift;

        public ShiftViewModel(PersonalShiftPersonal shift)
        {
            _shift = shift;
            _state = GetStateText(shift);
            _timeOnShift = IsOnShift(shift)
                ? Formatters.GetReadableTimespanForShift(DateTime.Now - shift.Session.StartTime)
                : "";
        }

        public PersonalShiftPersonal Shift => _shift;

        public string Name => _shift.Name;

        public string State => _state;

        public string TimeOnShift => _timeOnShift;

        /// <summary>
        /// An employee without a phone is not activated, whatever the session says; the same
        /// order decides which PIN pad mode a click opens.
        /// </summary>
        private static string GetStateText(PersonalShiftPersonal shift)
        {
            if (string.IsNullOrEmpty(shift.Phone)) return Strings.Shift_StateNoPhone;
            if (shift.Session == null) return Strings.Shift_StateOff;

            switch (shift.Session.Status)
            {
                case PersonalShiftSession.Status_Active:
                    return Strings.Shift_StateActive;
                case PersonalShiftSession.Status_Expired:
                    return Strings.Shift_StateExpired;
                default:
                    return Strings.Shift_StateOff;
            }
        }

        private static bool IsOnShift(PersonalShiftPersonal shift)
        {
            return shift.Session != null
                   && (shift.Session.Status == PersonalShiftSession.Status_Active
                       || shift.Session.Status == PersonalShiftSession.Status_Expired);
        }
    }
}
