namespace VelsaRo.Properties
{
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Strings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelsaRo.Properties.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Загрузка данных….
        /// </summary>
        public static string BigProgress_Message
        {
            get
            {
                return ResourceManager.GetString("BigProgress_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0:0.##}.
        /// </summary>
        public static string Format_Double
        {
            get
            {
                return ResourceManager.GetString("Format_Double", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0:dd.MM.yyyy}.
        /// </summary>
        public static string Format_RequestDate
        {
            get
            {
                return ResourceManager.GetString("Format_RequestDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0:dd.MM.yyyy HH:mm}.
        /// </summary>
        public static string Format_RequestDateTime
        {
            get
            {
                return ResourceManager.GetString("Format_RequestDateTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} ч {1} мин.
        /// </summary>
        public static string Format_TimespanHours
        {
            get
            {
                return ResourceManager.GetString("Format_TimespanHours", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} мин.
        /// </summary>
        public static string Format_TimespanMinutes
        {
            get
            {
                return ResourceManager.GetString("Format_TimespanMinutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Не удалось выполнить запрос. Проверьте подключение к сети и повторите попытку..
        /// </summary>
        public static string Gui_CommonRequestException
        {
            get
            {
                return ResourceManager.GetString("Gui_CommonRequestException", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Заявка в техническую поддержку уже отправлена. Повторить её можно через 5 минут..
        /// </summary>
        public static string Gui_SupportAlreadyRequested
        {
            get
            {
                return ResourceManager.GetString("Gui_SupportAlreadyRequested", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Сервер технической поддержки отклонил заявку. Обратитесь к администратору..
        /// </summary>
        public static string Gui_SupportIncorrectRequest
        {
            get
            {
                return ResourceManager.GetString("Gui_SupportIncorrectRequest", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Касса № {0}.
        /// </summary>
        public static string MainPage_CashboxId
        {
            get
            {
                return ResourceManager.GetString("MainPage_CashboxId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Отправить заявку в техническую поддержку?.
        /// </summary>
        public static string MainPage_TechSupportConfirm
        {
            get
            {
                return ResourceManager.GetString("MainPage_TechSupportConfirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Связываемся с технической поддержкой….
        /// </summary>
        public static string MainPage_TechSupportContacting
        {
            get
            {
                return ResourceManager.GetString("MainPage_TechSupportContacting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Следующий день.
        /// </summary>
        public static string PeriodNextDay
        {
            get
            {
                return ResourceManager.GetString("PeriodNextDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Следующий месяц.
        /// </summary>
        public static string PeriodNextMonth
        {
            get
            {
                return ResourceManager.GetString("PeriodNextMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Предыдущий день.
        /// </summary>
        public static string PeriodPrevDay
        {
            get
            {
                return ResourceManager.GetString("PeriodPrevDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Предыдущий месяц.
        /// </summary>
        public static string PeriodPrevMonth
        {
            get
            {
                return ResourceManager.GetString("PeriodPrevMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Показать за день.
        /// </summary>
        public static string PeriodShowDay
        {
            get
            {
                return ResourceManager.GetString("PeriodShowDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Показать за месяц.
        /// </summary>
        public static string PeriodShowMonth
        {
            get
            {
                return ResourceManager.GetString("PeriodShowMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Введите PIN-код для подтверждения.
        /// </summary>
        public static string PinpadShifts_MessageConfirmation
        {
            get
            {
                return ResourceManager.GetString("PinpadShifts_MessageConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Введите номер телефона: на него придёт PIN-код.
        /// </summary>
        public static string PinpadShifts_MessagePin
        {
            get
            {
                return ResourceManager.GetString("PinpadShifts_MessagePin", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Закрытие смены: {0}.
        /// </summary>
        public static string PinpadShifts_ShiftEnd
        {
            get
            {
                return ResourceManager.GetString("PinpadShifts_ShiftEnd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Открытие смены: {0}.
        /// </summary>
        public static string PinpadShifts_ShiftStart
        {
            get
            {
                return ResourceManager.GetString("PinpadShifts_ShiftStart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Активация: {0}.
        /// </summary>
        public static string PinpadShifts_TitleActivation
        {
            get
            {
                return ResourceManager.GetString("PinpadShifts_TitleActivation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Новый PIN-код отправлен по SMS.
        /// </summary>
        public static string Pinpad_PinRequested
        {
            get
            {
                return ResourceManager.GetString("Pinpad_PinRequested", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Смена закрыта.
        /// </summary>
        public static string Pinpad_ShiftClosed
        {
            get
            {
                return ResourceManager.GetString("Pinpad_ShiftClosed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Смена открыта.
        /// </summary>
        public static string Pinpad_ShiftOpened
        {
            get
            {
                return ResourceManager.GetString("Pinpad_ShiftOpened", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to На смене.
        /// </summary>
        public static string Shift_StateActive
        {
            get
            {
                return ResourceManager.GetString("Shift_StateActive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Смена не закрыта.
        /// </summary>
        public static string Shift_StateExpired
        {
            get
            {
                return ResourceManager.GetString("Shift_StateExpired", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Не активирован.
        /// </summary>
        public static string Shift_StateNoPhone
        {
            get
            {
                return ResourceManager.GetString("Shift_StateNoPhone", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Не на смене.
        /// </summary>
        public static string Shift_StateOff
        {
            get
            {
                return ResourceManager.GetString("Shift_StateOff", resourceCulture);
            }
        }
    }
}
